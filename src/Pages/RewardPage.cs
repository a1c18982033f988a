/*
 * Presents one level-up reward and applies it to the profile. OnNavigatedTo stores the reward kind
 * and, when a minigame is given, that minigame and its current level. Start then calls SetReward,
 * which branches to intel points (experience added to both the minigame and the overall profile),
 * an XP reward token stored in reward data, or a newly unlocked difficulty. Each branch sets the
 * card sprite and texts and reports to analytics. XPRewardData maps a minigame and a level to one
 * entry of its configured code lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pages
{
    public class RewardPage : PagesSystem.PageContent
    {
        private Minigames.Minigame _minigame;
        /// <summary>
        /// Loaded from saved preferences in Awake; the XP branch adds tokens to it.
        /// </summary>
        private global::Rewards.RewardData _rewardData;
        private Challenges.ChallengeManager ChallengeManager;
        private int _minigameLevel;

        public Rewards.RewardCard RewardCard;
        public UnityEngine.UI.Text rewardTitle;
        public UnityEngine.UI.Text mutliplayerSubtitleTitle;
        public UnityEngine.UI.Text highlightedSubtitleTitle;
        public UnityEngine.UI.Button CloseButton;
        public UnityEngine.UI.Button MyRewardsButton;
        public RewardAssets rewardAssets;
        public UnityEngine.UI.RectMask2D mask;
        public Rewards.RewardAnimationController rewardAnimationController;

        /// <summary>
        /// Set in OnNavigatedTo and read by SetReward from Start, so navigation has to happen
        /// before Start for the right branch to run.
        /// </summary>
        private RewardPageNavigationParameters.RewardEnum rewardEnum;

        public void Awake()
        {
            _rewardData = global::Rewards.RewardData.ReadFromPrefs();
            ChallengeManager = GetComponent<Challenges.ChallengeManager>();
        }

        public void Start()
        {
            SetReward();
        }

        public void SetReward()
        {
            // A value outside the three cases leaves the card as it is.
            switch (rewardEnum)
            {
                case RewardPageNavigationParameters.RewardEnum.IntelPoints:
                    SetRewardIntelPoints();
                    break;
                case RewardPageNavigationParameters.RewardEnum.XP:
                    SetRewardDoubleXP();
                    break;
                case RewardPageNavigationParameters.RewardEnum.MinigameDifficulty:
                    SetRewardDifficulty();
                    break;
            }
        }

        private void SetRewardIntelPoints()
        {
            RewardCard.rewardImage.sprite = rewardAssets.intelPointBonus;

            // The amount depends on the minigame level captured at navigation time, not on the
            // level after the experience below is added.
            var intelPoints = Singleton<Profile.ProfileLevel>.Instance.IntelRewardData.GetIntelRewardValue(_minigameLevel, _minigame);

            var minigameLevel = Singleton<Profile.ProfileLevel>.Instance.GetMinigameLevel(_minigame);
            // The same amount goes to the minigame's experience and to the profile's overall
            // experience.
            minigameLevel.AddExperience(intelPoints);

            Singleton<Profile.ProfileLevel>.Instance.AddExperience(intelPoints);

            MyRewardsButton.gameObject.SetActive(false);
            rewardTitle.text = "INTEL POINTS";
            highlightedSubtitleTitle.text = string.Format("+{0:N0}", intelPoints);
            highlightedSubtitleTitle.enabled = true;
            mutliplayerSubtitleTitle.enabled = false;

            AnalyticsCommunication.LevelUp(Singleton<Profile.ProfileLevel>.Instance);
        }

        private void SetRewardDoubleXP()
        {
            RewardCard.rewardImage.sprite = rewardAssets.doubleXP;


            // The token comes from the code table for the captured level and minigame; for
            // example, level 6 picks the second code in that minigame's list.
            _rewardData.AddRewardToken(Singleton<Profile.ProfileLevel>.Instance.XPRewardData.GetXPRewardCode(_minigameLevel, _minigame));

            mutliplayerSubtitleTitle.enabled = true;
            highlightedSubtitleTitle.enabled = false;
            AnalyticsCommunication.SendEarnedCode(Singleton<Profile.ProfileLevel>.Instance);
            AnalyticsCommunication.LevelUp(Singleton<Profile.ProfileLevel>.Instance);

        }

        private void SetRewardDifficulty()
        {
            var minigameLevel = Singleton<Profile.ProfileLevel>.Instance.GetMinigameLevel(_minigame);
            // The difficulty is derived from the minigame's live level, and its integer value
            // becomes the minigame's current difficulty before the card is drawn.
            var difficulty = Minigames.MinigameDifficultyRequirements.RetriveDifficulty(minigameLevel.Level.Value);

            minigameLevel.SetCurrentDifficulty((int) difficulty);

            RewardCard.rewardImage.sprite = rewardAssets.GetDifficultyUnlock(_minigame, difficulty);

            MyRewardsButton.gameObject.SetActive(false);
            rewardTitle.text = difficulty.ToString().ToUpper();
            mutliplayerSubtitleTitle.text = "DIFFICULTY UNLOCKED";
            highlightedSubtitleTitle.enabled = false;
            mutliplayerSubtitleTitle.enabled = true;

            AnalyticsCommunication.LevelUp(Singleton<Profile.ProfileLevel>.Instance);

            // Only a Veteran unlock attempts the difficulty challenge, and only after the reveal
            // animation reports that it has finished.
            if (difficulty == Minigames.MinigameDifficulty.Veteran)
            {
                rewardAnimationController.SetRevealCompleteCallback(() => // runs after animation
                {
                    ChallengeManager.TryCompleteDifficultyChallenge(_minigame);
                });
            }
        }

        // Page Content
        public override bool CanStayOnStack { get { return false; } }
        public override bool IsBackButtonVisible { get { return false; } }
        public override bool IsProfileButtonVisibe { get { return false; } }
        public override bool IsTitleBarVisible { get { return false; } }
        public override PagesSystem.PageTransitionType TransitionType { get { return PagesSystem.PageTransitionType.Vertical; } }

        // Navigation
        public override void OnNavigatedTo(PagesSystem.NavigationParameters parameters)
        {
            var navParameters = parameters as RewardPageNavigationParameters;
            rewardEnum = navParameters.Reward;

            // Rewards without a minigame keep whatever minigame and level were stored earlier.
            if (navParameters.Minigame != null) //  minigame bound rewards, e.g. Intel
            {
                _minigame = navParameters.Minigame;
                _minigameLevel = Singleton<Profile.ProfileLevel>.Instance.GetMinigameLevel(_minigame).Level.Value;
            }

            // The mask stays on while navigating in and out and is turned off only once the entry
            // animation completes.
            mask.enabled = true;
        }

        public override void OnNavigatedFrom()
        {
            mask.enabled = true;
        }

        public override void OnNavigatedToAnimationComplete()
        {
            mask.enabled = false;
        }
    }
}

namespace Rewards
{
    /// <summary>
    /// Holds one list of reward codes per minigame, filled in on the asset in the inspector.
    /// </summary>
    public class XPRewardData : ScriptableObject
    {
        [Header("Codebreaker XP Codes")]
        public List<string> CodebreakerCodes;

        [Space]
        [Header("MapDecoder XP Codes")]
        public List<string> MapDecoderCodes;

        [Space]
        [Header("IntelSort XP Codes")]
        public List<string> IntelSortCodes;

        public string GetXPRewardCode(int missionLevel, Pages.Minigames.Minigame minigame)
        {
            int index = 0;
            // Levels 2, 6, 11 and 15 map to indexes 0 to 3; any other level falls back to index 0.
            switch (missionLevel)
            {
                case 2:
                    index = 0;
                    break;
                case 6:
                    index = 1;
                    break;
                case 11:
                    index = 2;
                    break;
                case 15:
                    index = 3;
                    break;
            }

            // GameName selects the list: NAVY uses CodebreakerCodes, AIRFORCE uses IntelSortCodes
            // and ARMY uses MapDecoderCodes; any other name yields string.Empty.
            if (minigame.GameName == "NAVY")
            {
                return CodebreakerCodes[index];
            }
            else if (minigame.GameName == "AIRFORCE")
            {
                return IntelSortCodes[index];
            }
            else if (minigame.GameName == "ARMY")
            {
                return MapDecoderCodes[index];
            }
            return string.Empty;
        }
    }
}
