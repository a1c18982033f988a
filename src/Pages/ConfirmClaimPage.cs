/*
 * Asks the player to confirm a reward claim. On creation it reads the player's ranks and stored
 * rewards, builds a badge for each rank, writes the next-rank hint and the claim label, and fills
 * the progress ring. While the release time in releaseDate is still ahead, it disables the claim
 * button behind a live countdown. Navigation then supplies whether the claim is for a redeemed
 * code or a token, and both the claim and debug buttons open the user-details page and log an
 * analytics record.
 */
namespace Pages
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using PagesSystem;
    using global::Rewards;
    using UnityEngine;
    using UnityEngine.UI;

    public class ConfirmClaimPage : PageContent
    {
        public RankElement RankElement;
        public GameObject Arrow;

        public Transform RankInfoLayout;
        public Text RankUpText;
        public Text ClaimButtonText;
        public Button ClaimButton;
        public Button DebugButton;
        public Sprite InactiveButtonImage;
        public Image RankMeter;
        public CanvasGroup[] TimeRewards;
        public RectTransform[] rankContainers;

        public ClaimRing claimRing;

        public override string Title
        {
            get { return "ARE YOU SURE?"; }
        }

        public override bool IsProfileButtonVisibe
        {
            get { return false; }
        }

        public string RankUpString;

        private Rank[] ranks;
        private Rank currentRank;
        private RewardData rewardData;
        private float percentageIntelPointsProgression;
        private bool codeReward = false;
        private DateTime releaseDate = new DateTime(2017, 11, 3, 0, 0, 0);

        public override bool CanStayOnStack
        {
            get { return false; }
        }

        /// <summary>
        /// Order matters: CreateRankInfo writes the "CLAIM n MINS" label first, so
        /// CheckGameReleaseStatus can overwrite it with the countdown when the release time has not
        /// yet come.
        /// </summary>
        public void Awake()
        {
            rewardData = RewardData.ReadFromPrefs();
            this.currentRank = Singleton<Profile.ProfileLevel>.Instance.GetCurrentRank();
            this.ranks = Singleton<Profile.ProfileLevel>.Instance.Ranks;
            this.CreateRankInfo();
            this.UpdateUI();
            CheckGameReleaseStatus();
        }

        /// <summary>
        /// Loops for the life of the coroutine, rewriting the label once a second with the
        /// remaining time as formatted by TimeToLargestUnit.
        /// </summary>
        IEnumerator UpdateTimer()
        {
            while (true)
            {
                var span = releaseDate.Subtract(DateTime.Now);
                ClaimButtonText.text = string.Format("CLAIM IN {0}", span.TimeToLargestUnit());
                yield return new WaitForSeconds(1f);
            }
        }

        void CheckGameReleaseStatus()
        {
            // A positive remaining span means the release time is still ahead; once it has passed,
            // the button keeps its normal state and label.
            if (releaseDate.Subtract(DateTime.Now).TotalMilliseconds > 0)
            {
                ClaimButton.interactable = false;
                ClaimButton.image.sprite = InactiveButtonImage;
                StartCoroutine(UpdateTimer());
            }
        }

        private void CreateRankInfo()
        {

            // Each rank gets a badge placed in the container with the same index, so
            // rankContainers needs at least as many entries as ranks.
            for (int i = 0; i < this.ranks.Length; i++)
            {
                RankElement rankElement = Instantiate(this.RankElement, rankContainers[i]);
                (rankElement.transform as RectTransform).anchoredPosition = Vector2.zero;
                rankElement.transform.localScale = Vector3.one;
                rankElement.SetUpElement(this.ranks[i]);
            }

            if (this.currentRank != ranks.Last())
            {
                // RankUpString receives the next rank's display name as {0} and its reward minutes
                // as {1}; looking it up by currentRank.Index + 1 assumes each rank's Index equals
                // its position in ranks.
                RankUpText.text = String.Format(RankUpString, ranks[currentRank.Index + 1].displayName, ranks[currentRank.Index + 1].RewardTime).Replace("<br>", "\n");
            }

            else
            {
                RankUpText.gameObject.SetActive(false);
            }

            ClaimButtonText.text = string.Format("CLAIM {0} MINS", this.currentRank.RewardTime);
        }

        private void UpdateUI()
        {
            var profileRank = Singleton<Profile.ProfileLevel>.Instance.GetCurrentRank();

            int arrayIndex = 0;
            // arrayIndex ends as the number of unlocked ranks other than the first; each unlocked
            // rank lights the TimeRewards entry at the index reached so far.
            foreach (var rank in this.ranks)
            {
                if (rank.Unlocked)
                {
                    TimeRewards[arrayIndex].alpha = 1f;

                    if (rank != ranks.First())
                    {
                        arrayIndex++;
                    }
                }
            }

            float currentRankExperienceProgression = 0;

            if (profileRank != ranks.Last())
            {
                percentageIntelPointsProgression = Singleton<Profile.ProfileLevel>.Instance.GetExperience() / Singleton<Profile.ProfileLevel>.Instance.GetNextRank().RequiredExperience;
                // Each unlocked rank past the first fills a quarter of the ring, and progress
                // toward the next rank fills part of the following quarter: with arrayIndex 1 and
                // 500 of 1000 experience, 0.5 / 4 + 0.25 = 0.375.
                currentRankExperienceProgression = percentageIntelPointsProgression / 4f + 0.25f * arrayIndex;
            }

            else
            {
                currentRankExperienceProgression = 1;
            }

            claimRing.SetFillAmount(currentRankExperienceProgression);
                }


        public override void OnNavigatedFrom()
        {
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // The cast throws InvalidCastException if the page is opened with any other parameter
            // type.
            var detailsParameters = (CodeRedemptionUserDetailsNavigationParameters)parameters;

            BackendCommunication.CheckDevicePhoneId();

            // Decides whether the analytics record reports the first pending code or the first
            // pending token.
            codeReward = detailsParameters.CodeReward;

            PageUtilities.AddListenerToPageButton<Pages.CodeRedemptionUserDetailsPage>(DebugButton, new CodeRedemptionUserDetailsNavigationParameters(codeReward,null), true);

            PageUtilities.AddListenerToPageButton<Pages.CodeRedemptionUserDetailsPage>(ClaimButton, new CodeRedemptionUserDetailsNavigationParameters(codeReward, null), true);
            ClaimButton.onClick.AddListener(() =>
            {
                // Reads stored data again at click time so the record reflects the latest lists;
                // FirstOrDefault yields null when the chosen list is empty.
                var rewardData = RewardData.ReadFromPrefs();

                AnalyticsCommunication.SendRecord("Reward claim entered", Singleton<Profile.ProfileLevel>.Instance.GetCurrentRank().displayName, codeReward ? rewardData.CodesToReedem.FirstOrDefault() : rewardData.TokenCodes.FirstOrDefault(), rewardData.ReedemedCodes.Count, rewardData.ReedemedTokenCodes.Count);
            });

            DebugButton.onClick.AddListener(() =>
            {
                var rewardData = RewardData.ReadFromPrefs();

                AnalyticsCommunication.SendRecord("Reward claim entered", Singleton<Profile.ProfileLevel>.Instance.GetCurrentRank().displayName, codeReward ? rewardData.CodesToReedem.FirstOrDefault() : rewardData.TokenCodes.FirstOrDefault(), rewardData.ReedemedCodes.Count, rewardData.ReedemedTokenCodes.Count);
            });
        }
    }
}
