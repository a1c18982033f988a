/*
 * Hosts one minigame inside a page. Navigating here with page parameters instantiates the minigame
 * prefab, prepares it at the chosen difficulty and, if asked, captures a blurred frame and pushes
 * a countdown page. A later navigation carrying countdown-complete parameters starts the game. The
 * minigame's observable State drives the pause overlay, the pause button and Time.timeScale. On
 * Finished, a successful result grants experience, and the page then moves to the result page.
 * Pause comes from the button, Escape, or the application losing focus or pausing, and exit pops
 * the page stack.
 */
using PagesSystem;
using Pages.Minigames;
using Profile;
using PopUp;
using StatGathering;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Pages
{

	public class MinigamePage : PageContent
	{

		// ------
		// FIELDS
		// ------

		private	Minigame					_minigame;
		/// <summary>
		/// Set in OnNavigatedTo before CreateMinigame instantiates it. It is later reused as the
		/// key for the minigame level and passed on to the result page.
		/// </summary>
		private Minigame					_minigamePrefab;

        [SerializeField]
        private Transform                   PauseOverlay;
        [SerializeField]
        private Button                      PauseButton;
        [SerializeField]
        private Image                       PauseImage;
        [SerializeField]
        private Button                      ResumeButton;
        [SerializeField]
        private Button                      ExitButton;


        // --------------
        // MESSAGE PUMP
        // --------------

        private void Start()
        {
            // Each listener added here is removed in OnDestroy, so the pairs must change together.
            PauseButton.onClick.AddListener(OnPauseButtonClicked);
            ResumeButton.onClick.AddListener(OnResumeButtonClicked);
            ExitButton.onClick.AddListener(OnExitButtonClicked);
        }

        private void OnDestroy()
        {
            PauseButton.onClick.RemoveListener(OnPauseButtonClicked);
            ResumeButton.onClick.RemoveListener(OnResumeButtonClicked);
            ExitButton.onClick.RemoveListener(OnExitButtonClicked);
        }

        /// <summary>
        /// Only pauses and never resumes automatically, so after returning to the app the player
        /// must resume by hand.
        /// </summary>
        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                PauseGame();
            }
        }

        private IEnumerator OnApplicationFocus(bool hasFocus)
        {
            if (!hasFocus)
            {
                PauseGame();
            }
            yield return null;
        }


		// ----------------
		// PRIVATE METHODS
		// ----------------

		private void CreateMinigame(MinigameDifficulty difficulty)
		{
			// A second page-parameter navigation to the same page instance throws, so each page
			// hosts at most one minigame.
			if (_minigame != null)
			{
				throw new InvalidOperationException("Cannot provide Minigame to MinigamePage twice.");
			}
				
			_minigame = Instantiate(_minigamePrefab);
			_minigame.transform.SetParent(transform, false);
            // Making it the first child draws it behind the page's own children, so the pause
            // overlay and buttons render on top of the game.
            _minigame.transform.SetAsFirstSibling();

            // Would have been nice to pass as constructor argument, but because we're a prefab that isn't possible
			// so instead we expose this member variable instead.
            _minigame._difficulty = difficulty;

            // The difficulty field is assigned first, so it is already set while Prepare runs.
            _minigame.Prepare(difficulty);

            _minigame.State.Subscribe(UpdatePauseOverlay).AddTo(this);
			_minigame.State.Where(state => state == MinigameState.Finished).Subscribe(_ => OnGameFinished()).AddTo(this);

            // Game time is frozen exactly while Paused and runs at 1 in every other state;
            // OnNavigatedFrom also restores 1 in case the page is left while paused.
            _minigame.State.Subscribe((s) => Time.timeScale = s == MinigameState.Paused ? 0 : 1).AddTo(this);
		}

        public void StartMinigame()
        {
            // Requires CreateMinigame to have run on an earlier navigation, otherwise _minigame is
            // null here.
            _minigame.StartGame();
            AnalyticsCommunication.SendRecord("Game started", ProfileLevel.Instance.GetCurrentRank().displayName, _minigame.GameName, _minigame._difficulty.ToString());
		}

        private void UpdatePauseOverlay(MinigameState state)
        {
            // In states other than Paused and Playing, such as Finished, both the overlay and the
            // pause button are hidden.
            PauseOverlay.gameObject.SetActive(state == MinigameState.Paused);
            PauseButton.gameObject.SetActive(state == MinigameState.Playing);
        }
			
		private void OnGameFinished()
		{
            MinigameResultPageNavigationParameters navParams = new MinigameResultPageNavigationParameters { Result = _minigame.GetResult(), MinigamePrefab = _minigamePrefab, MinigameDifficulty = _minigame._difficulty };

            // Score is always computed, but experience and the stat are only added when the result
            // is a success.
            int score = navParams.Result.ScoreBreakdown.GetTotalScore();

            if (navParams.Result.Success == true)
            {
                ProfileLevel.Instance.GetMinigameLevel(_minigamePrefab).AddExperience(score);
                StatGatherScript.UpdateUniversalStats("Intel Collected", score, StatType.Increase, true);
            }

            PageStack.Instance.Navigate<MinigameResultPage>(navParams, true, false, true);
		}

        private void OnPauseButtonClicked()
        {
            PauseGame();
        }

        private void OnResumeButtonClicked()
        {
            ResumeGame();
        }

        private void PauseGame()
        {
            // Guards against focus, pause or Escape events that arrive before a minigame has been
            // created.
            if (_minigame == null)
            {
                return;
            }
            _minigame.PauseGame();
        }

        private void ResumeGame()
        {
            if (_minigame == null)
            {
                return;
            }
            _minigame.ResumeGame();
        }

        private void OnExitButtonClicked()
        {
            AnalyticsCommunication.SendRecord(
                "Game quit", 
                ProfileLevel.Instance.GetCurrentRank().displayName, 
                _minigame.GameName,
                _minigame._difficulty.ToString(),
                ProfileLevel.Instance.GetIntelSortLevel(),
                ProfileLevel.Instance.GetMapDecoderLevel(),
                ProfileLevel.Instance.GetCodebreakerLevel()
                );
            // The quit record is sent before leaving, while _minigame is still available.
            PageStack.Instance.GoBack(true, false);
        }

        private void SetPauseColor(Color color)
        {
            PauseButton.image.color = color;
            PauseImage.color = color;
        }

        private void Update()
        {
			// Escape is ignored while any of these blocking overlays is shown.
			if (PleaseWait.IsActive || PopUp.PopUp.IsActive || SendingRequest.IsActive)
			{
				return;
			}

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // The overlay is active only in the Paused state, so Escape toggles between pause
                // and resume.
                if (PauseOverlay.gameObject.activeSelf)
                {
                    ResumeGame();
                }
                else
                {
                    PauseGame();
                }
            }
        }

		// --------------
		// PAGE CONTENT
		// --------------

		public override void OnNavigatedTo(NavigationParameters parameters)
		{
			MinigamePageNavigationParameters navParameters = parameters as MinigamePageNavigationParameters;
            // Both casts are checked independently, so one parameter object could trigger both
            // branches.
            MinigameCountdownCompleteNavigationParameters countdownParameters = parameters as MinigameCountdownCompleteNavigationParameters;

            if (navParameters != null)
			{
				_minigamePrefab = navParameters.MinigamePrefab;
				CreateMinigame(navParameters.MinigameDifficulty);
                SetPauseColor(_minigamePrefab.PauseButtonColor);

                if (navParameters.RequireCountdownLoad)
                {
                    Debug.Log("Navigate to countdown");
                    StartCoroutine(CaptureFrameAndLoadCountdown(navParameters));
				}
			}

			// Starts the minigame that was created on the earlier page-parameter navigation.
			if (countdownParameters != null)
			{
				StartMinigame();
			} 
		}

		public override void OnNavigatedFrom()
		{
			Time.timeScale = 1;
		}

		public override bool CanStayOnStack
		{
			// The page may remain on the stack only while the tutorial is showing.
			get { return _minigame.State.Value == MinigameState.ShowingTutorial; }
		}

		public override bool IsTitleBarVisible
		{
			get { return false; }
		}

		public override bool IsProfileButtonVisibe
		{
			get { return false; }
		}

		public override bool IsBackButtonVisible
		{
			get { return false; }
		}

        IEnumerator CaptureFrameAndLoadCountdown(MinigamePageNavigationParameters navParameters)
        {
            Debug.LogFormat("CaptureFrameAndLoadCountdown. State = {0}", _minigame.State.Value);

            // Waiting for the end of the frame lets the capture include the fully rendered
            // minigame.
            yield return new WaitForEndOfFrame();

            BlurBackgroundCapture.Run();

            // A second frame ends after the capture before the countdown page is pushed.
            yield return new WaitForEndOfFrame();
            
            // The same object is handed to the countdown page, so the flag is cleared first and a
            // later read does not request another countdown.
            navParameters.RequireCountdownLoad = false;
			
			PageStack.Instance.Navigate<MinigameCountdownPage>(navParameters, false, false, true);
        }
    }
}
