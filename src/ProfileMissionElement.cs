/*
 * Fills a mission element's icon and its two-line "LEVEL" label with the given level text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileMissionElement : MonoBehaviour 
{
    public Text MissionLevel;
    public Image MissionIcon;

    public void SetUp(string level, Sprite icon)
    {
        this.MissionLevel.text = string.Format("LEVEL \n {0}", level);
        this.MissionIcon.sprite = icon;
    }



}
