/*
 * Runs a three-step on-screen countdown before a minigame, then stops the background music and
 * goes back on the page stack with a completion parameter. On arrival it takes the minigame
 * parameters and shows one random unfinished challenge from that minigame, or hides the challenge
 * area when none remain. It then starts the countdown. During page transitions the content fades
 * out and the background blends toward its fade colour in step with the animation progress.
 */
using System.Collections;
using System.Collections.Generic;
using Audio;
using Challenges;
using Pages.Minigames;
using PagesSystem;
using UnityEngine;
using UnityEngine.UI;


namespace Pages
{
    public class MinigameCountdownPage : PageContent, IPageAnimationDelegate
    {
        [SerializeField] private Text Countdown;
        [SerializeField] private AudioFileDetails CountdownClick;

        [SerializeField] private ChallengeElement ChallengeElement;

        [SerializeField] private Image background;
        [SerializeField] private Color backgroundDefaultColor = new Color(0.5f, 0.5f, 0.5f, 1);
        [SerializeField] private Color backgroundFadeColor = new Color(1, 1, 1, 0);

        [SerializeField] private CanvasGroup contentGroup;
        [SerializeField] private GameObject challangeBottom;

        private MinigamePageNavigationParameters _navigationParameterToPass;

        private IEnumerator CountdownCoroutine()
        {
            // Each pass shows the value, shrinks the digit from 1.5x to normal size over 0.7 s,
            // waits 0.9 s, clicks, waits 0.1 s and shows the decremented value. Starting at 3, the
            // screen shows 3, 2, 1 and briefly 0 before leaving, about three seconds in all.
            float timer = 3f;

            do
            {
                Countdown.transform.localScale = Vector3.one * 1.5f;
                LeanTween.scale(Countdown.gameObject, Vector3.one, 0.7f).setEaseOutExpo();
                Countdown.text = timer.ToString("0");
                timer--;
                yield return new WaitForSeconds(0.9f);
                AudioMasterSystem.PlayAudioOnce(CountdownClick);
                yield return new WaitForSeconds(0.1f);
                Countdown.text = timer.ToString("0");

            } while (timer > 0);

            OnCountDownReachZero();
        }

        private void OnCountDownReachZero()
        {
            AudioMasterSystem.StopPlayingBackgroundMusicSource();
            Singleton<PageStack>.Instance.GoBack( new MinigameCountdownCompleteNavigationParameters(), skipPageTransition: true );
        }

        private void RandomiseChallenge(Challenge[] challenges)
        {
            // The list ends up holding only challenges not yet completed.
            List<Challenge> unfinishedChallenges = new List<Challenge>(challenges);
            // Walks backwards so RemoveAt doesn't shift entries still to be checked.
            for (int i = unfinishedChallenges.Count-1; i >= 0; i--)
            {
                if(ChallengeSystem.instance.CheckChallengeStatus(unfinishedChallenges[i]))
                    unfinishedChallenges.RemoveAt(i);
            }
            if(unfinishedChallenges.Count > 0)
            this.ChallengeElement.SetUpElement(unfinishedChallenges[Random.Range(0, unfinishedChallenges.Count)]);
            else
            {
                challangeBottom.gameObject.SetActive(false);
            }
        }

        public override string Title
        {
            get { return "Countdown"; }
        }

        public override bool IsWholeTitleBarVisible { get { return false; } }

        public override bool CanStayOnStack
        {
            get { return false; }
        }

        public override PageTransitionType TransitionType
        {
            get { return PageTransitionType.Fade; }
        }

        public override void OnNavigatedTo( NavigationParameters parameters )
        {
            _navigationParameterToPass = (MinigamePageNavigationParameters)parameters;
            if ( _navigationParameterToPass == null )
            {
                Debug.LogError( "MinigameCountdownPage ERROR: Navigated to CountdownPage without correct Parameter" );
            }

            RandomiseChallenge(_navigationParameterToPass.MinigamePrefab.ChallengeManager.Challenges);

            StartCoroutine( CountdownCoroutine() );

            // Resets the colour, which a transition may have left partly blended.
            background.color = backgroundDefaultColor;
            Singleton<ScreenFade>.Instance.FadeOut( 1.0f );
        }

        public override void OnNavigatedFrom() {}

        public void OnPageAnimateTransition( float animationProgress, float easedAnimationProgress, PageAnimationTransitionDirection transitionDirection )
        {
            // With the default colours, progress 0.5 gives content alpha 0.5 and a background of
            // (0.75, 0.75, 0.75, 0.5); at progress 1 both are fully faded.
            contentGroup.alpha = 1 - animationProgress;

            background.color = Color.Lerp( backgroundDefaultColor, backgroundFadeColor, animationProgress );
        }
    }
}
