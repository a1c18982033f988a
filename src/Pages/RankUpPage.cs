/*
 * Shows the rank-up screen. Navigation passes in the minigame, and Start fills the old and new
 * rank names, icons and reward text from the profile, then starts the rank animation one second
 * later. Page transitions fade the content and background together.
 */
namespace Pages
{
    using System;
    using System.Collections;
    using Pages.Minigames;
    using PagesSystem;
    using UnityEngine;
    using UnityEngine.UI;

    public class RankUpPage : PageContent, IPageAnimationDelegate
    {
        public Text NewRank;
        public Text OldRank;
        public Text RankInfo;

        public Image NewRankIcon;
        public Image OldRankIcon;
        public string RankInfoText;
        public Image background;
        public CanvasGroup contentGroup;
        public RankAnimationController RankAnimationController;

        public override bool CanStayOnStack
        {
            get { return false; }
        }

        public override bool IsWholeTitleBarVisible
        {
            get { return false; }
        }

        public override PageTransitionType TransitionType
        {
            get { return PageTransitionType.Vertical; }
        }

        Minigame minigame;

        public override void OnNavigatedFrom()
        {
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            ChooseDifficultySubPageNavigationParameters subPageParameters =
            (ChooseDifficultySubPageNavigationParameters)parameters;

            // The cast throws InvalidCastException for other parameter types; the minigame is only
            // stored here.
            minigame = subPageParameters.minigame;
        }

        public void Start()
        {
            StartCoroutine(this.RankUpCoroutine());
            SetUpPage();
        }

        IEnumerator RankUpCoroutine()
        {
            yield return new WaitForSeconds(1f);
            this.RankAnimationController.GetComponent<Animator>().enabled = true;
        }

        private void SetUpPage()
        {
            Rank currentRank = Singleton<Profile.ProfileLevel>.Instance.GetCurrentRank();
            // Takes the rank one position below the current rank's Index, so the current rank must
            // not have Index 0.
            Rank prevRank = Singleton<Profile.ProfileLevel>.Instance.Ranks[currentRank.Index - 1];

            OldRankIcon.sprite = prevRank.Icon;
            OldRank.text = prevRank.UniqueID.ToUpper();

            // RankInfoText receives the new rank's reward minutes as {0}.
            RankInfo.text = string.Format(RankInfoText, currentRank.RewardTime);

            NewRank.text = currentRank.UniqueID.ToUpper();
            NewRankIcon.sprite = currentRank.Icon;
        }

        public void OnPageAnimateTransition(float animationProgress, float easedAnimationProgress,
        PageAnimationTransitionDirection transitionDirection)
        {
            // Uses the linear progress rather than the eased one: at 0.25 into a transition out,
            // alpha is 0.75.
            float alpha = transitionDirection == PageAnimationTransitionDirection.In ?
            animationProgress : 1.0f - animationProgress;

            contentGroup.alpha = alpha;
            // The background goes from transparent white at alpha 0 to gray at alpha 1.
            background.color = Color.Lerp(new Color(1, 1, 1, 0), Color.gray, alpha);
        }
    }
}
