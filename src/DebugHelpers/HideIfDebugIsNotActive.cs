/*
 * Deactivates its own object on enable whenever debug mode is off.
 */
using UnityEngine;

namespace DebugHelpers
{
	public class HideIfDebugIsNotActive : MonoBehaviour
	{
        private void OnEnable()
        {
            this.gameObject.SetActive(DebugMode.DebugModeState);
        }
	}
}
