/*
 * Draws an immediate-mode button that starts the breakdown animation of the ScoreCounter on the
 * same GameObject.
 */
using UnityEngine;

public class ScoreCounterTest : MonoBehaviour
{
    public void OnGUI()
    {
        if (GUILayout.Button("Run breakdown"))
        {
            GetComponent<ScoreCounter>().RunBreakdownAnimation();
        }
    }
}
