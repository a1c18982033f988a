/*
 * Configures one rank meter on the profile strip. It picks one of four cases by comparing the
 * given rank with the player's current rank and with the last rank, then sets the icon, upper-case
 * name and reward minutes in every case.
 */
using Profile;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RankMeter : MonoBehaviour
{
    public Image LevelMeter;
    public Image RankIcon;
    public Text RankName;
    public Text TimeReward;
    public Text XPIndicator;
    public CanvasGroup CanvasGroup;

    public void SetUpMeter(Rank rank)
    {
        var profileRank = Singleton<ProfileLevel>.Instance.GetCurrentRank();

        // A passed rank: the bar is full and the text shows the next rank's requirement as both
        // numerator and denominator.
        if (rank.Unlocked && rank != profileRank)
        {
            var nextRank = Singleton<ProfileLevel>.Instance.Ranks[rank.Index + 1];
            this.XPIndicator.text = string.Format("{0:N0}<color=grey> / {1:N0}</color>", nextRank.RequiredExperience, nextRank.RequiredExperience);
            this.LevelMeter.fillAmount = 1f;
        }
        else if (rank != Singleton<ProfileLevel>.Instance.Ranks.Last() && rank == Singleton<ProfileLevel>.Instance.GetCurrentRank())
        {
            var nextRank = Singleton<ProfileLevel>.Instance.Ranks[profileRank.Index + 1];
            // The current rank below the top: 250 experience toward a 1000 requirement fills 0.25
            // and reads "250 / 1,000" with N0 grouping.
            this.LevelMeter.fillAmount = Singleton<ProfileLevel>.Instance.GetExperience() / nextRank.RequiredExperience;
            this.XPIndicator.text = string.Format("{0:N0}<color=grey> / {1:N0}</color>", Singleton<ProfileLevel>.Instance.GetExperience(), nextRank.RequiredExperience);
        }

        else if (rank == profileRank && rank == Singleton<ProfileLevel>.Instance.Ranks.Last())
        {
            XPIndicator.enabled = false;
            this.LevelMeter.fillAmount = 1f;
            CanvasGroup.alpha = 1f;
        }

        else
        {
            // A locked rank that is not the current one is faded to half opacity with its bar
            // hidden. It shows "0 / " and the next rank's requirement, or no text if it is the
            // last rank.
            CanvasGroup.alpha = 0.5f;

            LevelMeter.enabled = false;

            if (rank != Singleton<ProfileLevel>.Instance.Ranks.Last())
                this.XPIndicator.text = string.Format("<color=white>0 / {0:N0}</color>", Singleton<ProfileLevel>.Instance.Ranks[rank.Index + 1].RequiredExperience);
            else
                XPIndicator.enabled = false;
        }

        RankIcon.sprite = rank.Icon;
        RankName.text = rank.displayName.ToUpper();
        TimeReward.text = string.Format("{0} MIN", rank.RewardTime);
    }
}
