/*
 * Shows one minigame's name, level and experience progress on a mission button, reading the level
 * data from the ProfileLevel singleton.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pages
{
	public class MissionButton : MonoBehaviour
	{
        [SerializeField]
        private Text MinigameName;
        [SerializeField]
        private Text Level;

        [SerializeField]
        private Image MinigameIcon;
        [SerializeField]
        private Image MinigameLevelBar;

		public Button Button;

        public void Awake()
        {
            // Each serialized reference except the level bar is passed to Utilities.IsNotNull when
            // the button wakes.
            Utilities.IsNotNull(MinigameName);
            Utilities.IsNotNull(Level);
            Utilities.IsNotNull(MinigameIcon);
            Utilities.IsNotNull(Button);
        }

		public void SetUp(Pages.Minigames.Minigame minigame)
		{
			MinigameName.text = minigame.GameName;

			// The level value is formatted with no decimal places.
			Level.text = Profile.ProfileLevel.Instance.GetMinigameLevel(minigame).Level.Value.ToString("0");

			// The fill amount is the minigame level's experience share, worked out against the
			// singleton's minigame progression data.
			MinigameLevelBar.fillAmount = Profile.ProfileLevel.Instance.GetMinigameLevel(minigame).GetExperienceInPercentage(Profile.ProfileLevel.Instance.minigameProgressionData);
		}
	}
}
