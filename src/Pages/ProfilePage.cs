/*
 * Shows the player's headquarters. A padded horizontal strip of rank meters is built once when the
 * page wakes and is scrolled so the highest unlocked rank is in view. A list of reward rows is
 * rebuilt from stored reward data on every enable and destroyed on every disable, tracked in
 * objectsCreated so the teardown can find them. The add-code button opens the code redemption
 * page.
 */
namespace Pages
{
    using System.Collections.Generic;
    using PagesSystem;

    using UnityEngine;
    using UnityEngine.UI;

    public class ProfilePage : PageContent
    {
        public GameObject RankMeterPrefab;
        public RectTransform RankLayoutTransform;
        public HorizontalLayoutGroup rankLayoutGroup;

        [Space]

        public GameObject RewardPrefab;
        public RectTransform RewardHolderTransform;
        public RectTransform ScrollViewContentTransform;
        public Button addCodeButton;

        private Rank currentRank;
        private global::Rewards.RewardData rewardData;
        /// <summary>
        /// Holds every reward row made by InstantiateRewards so OnDisable can destroy them; without
        /// it each enable would add another full set of rows.
        /// </summary>
        private List<GameObject> objectsCreated;
        private bool pageInitialized = false;
        private bool pageInitComplete = false;

        private Vector2 defaultLayoutPosition;



        private void Awake()
        {
             defaultLayoutPosition = RankLayoutTransform.localPosition;
             objectsCreated = new List<GameObject>();
            this.currentRank = Singleton<Profile.ProfileLevel>.Instance.GetCurrentRank();

            this.InstantiateRanks();

            PageUtilities.AddListenerToPageButton<Pages.CodeRedemptionPage>(addCodeButton,true);
        }

        private void Start()
        {
            this.rewardData = global::Rewards.RewardData.ReadFromPrefs();
        }

        /// <summary>
        /// Re-reading on each enable picks up codes or tokens stored while the page was hidden.
        /// </summary>
        private void OnEnable()
        {
            this.rewardData = global::Rewards.RewardData.ReadFromPrefs();
            InstantiateRewards();
        }

        private void OnDisable()
        {
            foreach (var createdObject in objectsCreated)
            {
                Destroy(createdObject);
            }
            objectsCreated.Clear();
        }

        private void InstantiateRanks()
        {
            var rootCanvas = Singleton<PageStack>.Instance.GetRootCanvas();

            float rootCanvasWidth = (rootCanvas.transform as RectTransform).rect.width;

            // Left and right padding are equal halves of the canvas width minus 220, rounded up: a
            // 1080-wide canvas gives ceil(860 / 2) = 430.
            int rankPadding = Mathf.CeilToInt((rootCanvasWidth - 220) / 2);

            RectOffset layoutPadding = rankLayoutGroup.padding;
            layoutPadding.left = rankPadding;
            layoutPadding.right = rankPadding;
            rankLayoutGroup.padding = layoutPadding;

            // With 430 padding the strip becomes 1000 + 860 = 1860 wide.
            this.RankLayoutTransform.sizeDelta = new Vector2(1000 + 2 * rankPadding, 220);
            int lastUnlockedRank = 0;

            var ranks = Singleton<Profile.ProfileLevel>.Instance.Ranks;
            for (int i = 0; i < ranks.Length; i++)
            {
                var rankMeterObject = Instantiate(this.RankMeterPrefab, this.RankLayoutTransform);
                rankMeterObject.GetComponent<RankMeter>().SetUpMeter(ranks[i]);

                // Keeps the highest index whose rank is unlocked; it stays 0 when none is.
                if (ranks[i].Unlocked)
                {
                    lastUnlockedRank = i;
                }
            }

            // Shifts the strip left by 260 for each rank before the last unlocked one, plus 190:
            // lastUnlockedRank 2 gives x = 2 * -260 - 190 = -710.
            this.RankLayoutTransform.anchoredPosition = new Vector2(lastUnlockedRank * -260 - 190, 0);

        }

        private void InstantiateRewards()
        {
            int objectsCount = 0;
            // Makes one unclaimed row per pending token and pending code, so 1 token and 2 codes
            // make three CLAIM rows; the next loop adds one claimed row per ClaimedRewards.
            for (int i = 0; i < rewardData.TokenCodes.Count + rewardData.CodesToReedem.Count; i++)
            {
                var rewardObject = Instantiate(this.RewardPrefab, this.RewardHolderTransform);
                rewardObject.GetComponent<RewardElement>().SetUpReward(false);

                objectsCreated.Add(rewardObject);
                objectsCount++;
            }

            for (int i = 0; i < rewardData.ClaimedRewards; i++)
            {
                var rewardObject = Instantiate(this.RewardPrefab, this.RewardHolderTransform);
                rewardObject.GetComponent<RewardElement>().SetUpReward(true);

                objectsCreated.Add(rewardObject);
                objectsCount++;
            }

            // Puts the add-code button last among its siblings, so when it shares the holder it
            // follows the rows just added.
            addCodeButton.transform.SetAsLastSibling();
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public override void OnNavigatedFrom()
        {
        }

        public override bool CanStayOnStack
        {
            get { return true; }
        }

        public override bool IsTitleBarVisible
        {
            get { return true; }
        }

        public override string Title
        {
            get { return "HEADQUARTERS"; }
        }

        public override bool IsProfileButtonVisibe
        {
            get { return false; }
        }

        public override bool IsBackButtonVisible {
            get {
                return true;
            }
        }

        public override bool IsWholeTitleBarVisible {
            get {
                return true;
            }
        }
    }
}
