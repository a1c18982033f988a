/*
 * Draws three immediate-mode buttons, each starting a mission reveal with fixed text on the
 * MissionDisplay attached to the same object.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Pages.Minigames
{
	public class MissionDisplayTest : MonoBehaviour {
		MissionDisplay _MissionDisplay;
		/// <summary>
		/// Looks up the component on first use and caches it.
		/// </summary>
		public MissionDisplay m_MissionDisplay {
			get {
				if (_MissionDisplay == null) {
					_MissionDisplay = GetComponent<MissionDisplay>();
				}

				return _MissionDisplay;
			}
		}

		void OnGUI () {
			if (GUILayout.Button("Load Mission 1")) {
				m_MissionDisplay.RevealNewMission("MISSION ONE", "FIRE IN THE SKY");
			}
			if (GUILayout.Button("Load Mission 2")) {
				m_MissionDisplay.RevealNewMission("MISSION TWO", "RAINING HELL");
			}
			if (GUILayout.Button("Load Mission 3")) {
				m_MissionDisplay.RevealNewMission("MISSION THREE", "DEATH FROM ABOVE");
			}
		}
	}
}
