/*
 * Shows the player's rank icon, progress toward the next rank and a count of pending rewards on
 * the profile button, refreshing whenever the button wakes or is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Profile
{
	public class ProfileButton : MonoBehaviour
	{
		public Image rankProgress;

		public Image RankIcon;

        public Text RewardQuantity;

        public void Awake()
        {
            StartCoroutine(SetUpProfileButton());
        }

        public void OnEnable()
        {
            StartCoroutine(SetUpProfileButton());
        }

        public IEnumerator SetUpProfileButton()
        {
            // The short wait delays reading ProfileLevel and the saved reward data until 0.1
            // seconds after the refresh starts.
            yield return new WaitForSeconds(0.1f);
            Rank currentRank = ProfileLevel.Instance.GetCurrentRank();

            // For any rank but the last, progress is current experience over the next rank's
            // required experience, found at the current rank's index plus one; the last rank has
            // no next rank, so its bar is shown full.
            if(currentRank != ProfileLevel.Instance.Ranks.Last())
            {
                rankProgress.fillAmount = ProfileLevel.Instance.GetExperience() / ProfileLevel.Instance.Ranks[currentRank.Index + 1].RequiredExperience;
            }
            else
            {
                rankProgress.fillAmount = 1f;
            }

            RankIcon.sprite = currentRank.Icon;

            Rewards.RewardData rewardData = Rewards.RewardData.ReadFromPrefs();

            // The badge counts codes to redeem and token codes together, e.g. 2 and 3 give 5.
            RewardQuantity.text = (rewardData.CodesToReedem.Count + rewardData.TokenCodes.Count).ToString();
        }
	}
}
