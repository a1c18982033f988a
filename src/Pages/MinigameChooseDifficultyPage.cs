/*
 * Shows the difficulty picker for one minigame. OnNavigatedTo supplies the minigame, and the page
 * loads its saved difficulty, level shield and level meter from that minigame's profile level. The
 * arrows step the difficulty between 0 and 3 and save it back to the profile. The start button is
 * swapped for a locked badge while the minigame level is below that difficulty's requirement. On
 * enable and start, a short coroutine checks for a profile rank-up or unseen minigame experience
 * and sets flags. OnNavigatedToAnimationComplete reads those flags to open the rank-up page or
 * play the XP animation, which may then level up and open the reward page.
 */
using System.Collections;
using Audio;
using DebugHelpers;
using Evrefen;
using Pages.Minigames;
using Profile;
using PagesSystem;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace Pages
{
	public class MinigameChooseDifficultyPage : PageContent
	{
		[SerializeField] private OldFilmBackground Background;

		[SerializeField] private Button StartMinigame;
		[SerializeField] private GameObject StartMinigameLocked;
		[SerializeField] private Text StartMinigameLockedLevel;
		[SerializeField] private Text MinigameLabel;
		[SerializeField] private Button OpenDebug;
		[SerializeField] private Button OpenLeaderboards;
		[SerializeField] private Button OpenChallengesPage;

		[SerializeField] private Button IncreaseDifficulty;
		[SerializeField] private Button DecreaseDifficulty;
		[SerializeField] private Text DifficultyLabel;

		// Level Meter
		[SerializeField] private Image missionLevelShield;
		public Button IntePointsDebug;
		public ChooseDifficultyLevelMeter LevelMeter;

		/// <summary>
		/// Held as an int from 0 to 3: LoadDifficulty clamps saved values into that range and the
		/// arrow handlers stop at both ends.
		/// </summary>
		private MinigameDifficulty _difficulty;
		/// <summary>
		/// Set by OnNavigatedTo; LoadDifficulty, UpdateLevelShield, UpdateDifficultyLabel and the
		/// rank check skip their profile work while it is null.
		/// </summary>
		private Minigame _minigame;

		/// <summary>
		/// Non-null while a rank check is pending, so OnEnable and Start in the same activation
		/// start only one; the coroutine clears it when done, and OnDisable clears it so the next
		/// enable can start a fresh check.
		/// </summary>
		private Coroutine m_TryRankCoroutine;

		/// <summary>
		/// Set by the rank check and consumed in OnNavigatedToAnimationComplete; OnNavigatedFrom
		/// clears both so a stale flag doesn't fire on a later visit.
		/// </summary>
		private bool m_AnimateLevelMeter;
		private bool m_AnimateRankUp;

		/// <summary>
		/// Looked up on every read, so it follows _minigame after each navigation.
		/// </summary>
		private ProfileMinigameLevel minigameLevel => ProfileLevel.Instance.GetMinigameLevel( _minigame );

		public void Awake()
		{
			Utilities.IsNotNull (StartMinigame);
			Utilities.IsNotNull (OpenDebug);
			Utilities.IsNotNull (IncreaseDifficulty);
			Utilities.IsNotNull (DecreaseDifficulty);
			Utilities.IsNotNull (DifficultyLabel);
			Utilities.IsNotNull (LevelMeter);

			LoadDifficulty ();

			// At difficulty 2 a click calls SetDifficultyLevel(3), which saves 3 and disables this
			// arrow once the value is Veteran; at 3 the click is ignored.
			IncreaseDifficulty.onClick.AddListener( () =>
			{
				int diff = (int)_difficulty;
				if ( diff < 3 )
				{
					SetDifficultyLevel( diff + 1 );
				}
			} );

			DecreaseDifficulty.onClick.AddListener( () =>
			{
				int diff = (int)_difficulty;
				if ( diff > 0 )
				{
					SetDifficultyLevel( diff - 1 );
				}
			} );

			// If a local user exists but isn't signed in, sign-in is tried first and the
			// leaderboard opens in the callback whether or not it succeeds; a success also clears
			// the explicit sign-out flag.
			OpenLeaderboards.onClick.AddListener( () =>
			{
				if ( Social.localUser != null && !Social.localUser.authenticated )
				{				
					Social.localUser.Authenticate( success =>
					{
						if ( success )
						{
							GooglePlayAccountHelper.HasExplicitySignedOut = false;
							Debug.Log( "GPAH: User explicitly signed in" );
							
						}
						
						Singleton<PageStack>.Instance.Navigate<LeaderboardForMinigamePage>( new ChooseDifficultySubPageNavigationParameters( _minigame ) );
					} );
				}
				else
				{
					Singleton<PageStack>.Instance.Navigate<LeaderboardForMinigamePage>( new ChooseDifficultySubPageNavigationParameters( _minigame ) );
				}
			} );

			StartMinigame.onClick.AddListener(OnStartButtonPressed);
			OpenDebug.onClick.AddListener(OnOpenDebugButtonPressed);
		}

		/// <summary>
		/// Works only in debug mode. Adds the same XP to the overall profile and to this minigame,
		/// refreshes the meter and the profile button, then runs a rank check so the XP is flagged
		/// like a real gain.
		/// </summary>
		public void AddDebugXP( int xp )
		{
			if ( DebugMode.DebugModeState )
			{                
				ProfileLevel.Instance.AddExperience( xp );            
				ProfileLevel.Instance.GetMinigameLevel(_minigame).AddExperience(xp);
				LevelMeter.RequestDebugUpdate( ProfileLevel.Instance.GetMinigameLevel( _minigame ) );
                StartCoroutine( FindObjectOfType<ProfileButton>().SetUpProfileButton());
				StartCoroutine( TryToRankUpCoroutine() );
			}
		}

		private void Start()
		{
			// The parameters are made at each press, so they carry the minigame shown then.
			OpenChallengesPage.onClick.AddListener( () => Singleton<PageStack>.Instance.Navigate<ChallengesPage>( new ChooseDifficultySubPageNavigationParameters( _minigame ), true ) );

			// OnEnable runs before Start, so this is skipped when OnEnable has already begun a
			// check.
			if (m_TryRankCoroutine == null)
			{
				m_TryRankCoroutine = StartCoroutine( TryToRankUpCoroutine() );
			}
		}
		private void OnEnable()
		{
			AudioMasterSystem.PlayBackgroundMusicAudio(Singleton<AudioLibrary>.Instance.MenuBackgroundMusic);
			// Reloads the saved difficulty, which a difficulty-unlock reward may have changed.
			LoadDifficulty ();
			UpdateLevelShield ();
			UpdateDifficultyLabel();

			// OnNavigatedTo resets the meter itself once a minigame is set.
			if (_minigame != null) {
				LevelMeter.ResetData (_minigame);
			}
			if ( m_TryRankCoroutine == null )
			{
				m_TryRankCoroutine = StartCoroutine( TryToRankUpCoroutine() );
			}
		}

		private void OnDisable()
		{
			m_TryRankCoroutine = null;
		}

		private IEnumerator TryToRankUpCoroutine()
		{
			// Because the profile may have leveled up the meter may not be initialised by
			// the time we hit here. So just wait some time first.
			yield return new WaitForSecondsRealtime( 0.01f );

			//  Rank Up
			if ( ProfileLevel.Instance.TryToRankUp() )
			{
				// A rank-up takes precedence: unseen minigame XP and minigame level-ups wait for a
				// later check.
				m_AnimateRankUp = true;
			}
            
			//  Mission Level
			else if ( _minigame != null )
			{
				ProfileMinigameLevel levelProfile = ProfileLevel.Instance.GetMinigameLevel( _minigame );

                
				// Unseen XP is only flagged here and animated once the page has finished
				// appearing; only when all XP has been seen is a level-up applied here and the
				// reward page opened at once.
				if ( levelProfile.HasUnobservedExperience() )
				{
					m_AnimateLevelMeter = true;
				}
				else if ( levelProfile.TryToLevelUp() )
				{
					NavigateToRewardPageForCurrentMinigameLevel();
				}
			}
			m_TryRankCoroutine = null;
		}

		[ContextMenu("Trigger Rank UP")]
		private void NavigateToRankUpPage()
		{
			m_AnimateRankUp = false;
			BlurBackgroundCapture.Run();
			Singleton<PageStack>.Instance.Navigate<RankUpPage>( new ChooseDifficultySubPageNavigationParameters( _minigame ), skipPageTransition: true );
		}

		private void NavigateToRewardPageForCurrentMinigameLevel()
		{
			// Records the new level under the minigame's type name with the GetGreater stat type,
			// then opens the reward page with a reward picked from that level.
			StatGathering.StatGatherScript.UpdateStat(_minigame.GetType().ToString(), "Current Level", minigameLevel.Level.Value, StatGathering.StatType.GetGreater);
			Singleton<PageStack>.Instance.Navigate( "RewardPage", GetRewardType( minigameLevel.Level.Value ) );
		}
		private void OnOpenDebugButtonPressed()
		{
			// The debug page is found by name: the minigame object's name with "Debug" appended.
			Singleton<PageStack>.Instance.Navigate( _minigame.name + "Debug" );
		}

		private void OnStartButtonPressed()
		{
			// Updates the last observed experience before leaving; UpdateLevelShield and
			// PlayExperienceGainAnimation read that value.
			minigameLevel.UpdateLastObservedExperience();
			Singleton<PageStack>.Instance.Navigate<MinigameTutorialPage>( new MinigamePageNavigationParameters( _minigame, _difficulty ) );
		}

		private void UpdateDifficultyLabel()
		{
			DifficultyLabel.text = _difficulty.ToString().ToUpper();

			if ( _minigame != null )
			{
				// The start button shows only when this minigame's level reaches the selected
				// difficulty's requirement; for example, requirement 4 at level 3 shows the locked
				// badge reading "4".
				int levelRequirement = MinigameDifficultyRequirements.GetDifficultyLevelRequirement( _difficulty );
				if ( ProfileLevel.Instance.GetMinigameLevel( _minigame ).Level.Value >= levelRequirement )
				{
					UnLockDifficulty( true );
				}
				else
				{
					UnLockDifficulty( false, levelRequirement );
				}
			}
		}

		/// <summary>
		/// requiredLevel defaults to 1 and is written to the locked label even when unlocking,
		/// while that label is hidden.
		/// </summary>
		private void UnLockDifficulty( bool unlock, int requiredLevel = 1 )
		{
			StartMinigame.gameObject.SetActive( unlock );
			StartMinigameLocked.SetActive( !unlock );
			StartMinigameLockedLevel.text = requiredLevel.ToString();
		}

		/// <summary>
		/// Levels 2, 6, 11, 15 and 16 give XP, and 4, 8 and 12 give MinigameDifficulty; every other
		/// level gives IntelPoints. For example, reaching level 8 opens the reward page with
		/// MinigameDifficulty.
		/// </summary>
		private NavigationParameters GetRewardType( int level )
		{
			RewardPageNavigationParameters rewards;
			if ( level == 2 || level == 6 || level == 11 || level == 15 || level == 16 )
			{
				rewards = new RewardPageNavigationParameters( RewardPageNavigationParameters.RewardEnum.XP, _minigame );
			}
			else if ( level == 4 || level == 8 || level == 12 )
			{
				rewards = new RewardPageNavigationParameters( RewardPageNavigationParameters.RewardEnum.MinigameDifficulty, _minigame );
			}
			else
			{
				rewards = new RewardPageNavigationParameters( RewardPageNavigationParameters.RewardEnum.IntelPoints, _minigame );
			}
			return rewards;
		}

		public override bool CanStayOnStack
		{
			get { return base.CanStayOnStack; }
		}

		public override bool IsBackButtonVisible
		{
			get { return base.IsTitleBarVisible; }
		}

		public override bool IsTitleBarVisible
		{
			get { return base.IsTitleBarVisible; }
		}

		public override bool IsProfileButtonVisibe
		{
			get { return base.IsProfileButtonVisibe; }
		}
		public override string Title
		{
			get { return _minigame.GameName; }
		}

		public override void OnNavigatedFrom()
		{
			m_AnimateLevelMeter = false;
			m_AnimateRankUp = false;
		}

		// Used to find the minigame levels highest requirement.
		private void SelectBaseDifficulty()
		{
			System.Array enumArray = System.Enum.GetValues (typeof(MinigameDifficulty));
			foreach (MinigameDifficulty enumValue in enumArray) {
				int levelReq = MinigameDifficultyRequirements.GetDifficultyLevelRequirement (enumValue);
				if (ProfileLevel.Instance.GetMinigameLevel (_minigame).Level.Value >= levelReq) {
					_difficulty = enumValue;
				}
				UpdateDifficultyLabel ();
			}
		}

		public override void OnNavigatedTo( NavigationParameters parameters )
		{
			// Parameters of any other type leave the page as it was, still showing its last
			// minigame.
			MinigameChooseDifficultyNavigationParameters navigationParams = parameters as MinigameChooseDifficultyNavigationParameters;
			if ( navigationParams == null )
			{
				return;
			}
			
			// Must be set before LoadDifficulty and UpdateLevelShield, which skip their work while
			// it is null.
			_minigame = navigationParams.MinigamePrefab;
			LoadDifficulty ();
			UpdateLevelShield ();

			//  Bug: If the minigame hasn't been navigated to previously when a rank up and mission level both occur, this would not be initialised properly.
			//          therefore, we'll just initialise it every time.
			LevelMeter.ResetData( navigationParams.MinigamePrefab );

			if ( navigationParams.MinigamePrefab.BackgroundPhotos == null )
			{
				Debug.LogErrorFormat( "Minigame {0} prefab does not have background photos", navigationParams.MinigamePrefab.GameName );
			}

			MinigameLabel.text = navigationParams.MinigamePrefab.GameName;

			Background.SwapToNewPhotoCollection( navigationParams.MinigamePrefab.BackgroundPhotos );

			// Level 15 is treated as the top level here and in OnNavigatedToAnimationComplete: at
			// 15 the rank shield is shown fully opaque; otherwise it is hidden.
			if (minigameLevel.Level.Value == 15) {

				LevelMeter.rankShieldCanvasGroup.alpha = 1;
				LevelMeter.rankShieldTransform.gameObject.SetActive (true);

			}
			else {
				LevelMeter.rankShieldTransform.gameObject.SetActive (false);
			}

		}

		public override void OnNavigatedToAnimationComplete()
		{
			base.OnNavigatedToAnimationComplete();

			// Runs after the page has appeared, so navigation and the meter animation start on a
			// visible page. A rank-up wins over the XP animation; at level 15 no XP plays, and the
			// shield is shown with the XP amount hidden.
			if ( m_AnimateRankUp )
			{
				NavigateToRankUpPage();
			}
			else if ( m_AnimateLevelMeter && minigameLevel.Level.Value < 15 )
			{
				StartCoroutine( PlayExperienceGainAnimation() );
			}
			else if (minigameLevel.Level.Value == 15) {
				LevelMeter.rankShieldCanvasGroup.gameObject.SetActive (true);
				LevelMeter.ExpAmount.gameObject.SetActive (false);
			}
		}
		
		private void UpdateLevelShield() {
			if (_minigame != null) {
				ProfileMinigameLevel minigameLevel = ProfileLevel.Instance.GetMinigameLevel( _minigame );
				// The shield follows the level implied by the XP last seen, not by the current XP,
				// so unseen gains don't change it yet.
				int observedLevel = ProfileLevel.Instance.minigameProgressionData.GetLevelWithXP(minigameLevel.ExperienceLastObserved.Value);
				missionLevelShield.sprite = ProfileLevel.Instance.levelShields.GetShieldWithLevel (observedLevel);

				if (observedLevel != 15) {
					LevelMeter.HideRankUpShield ();
				}


			}
		}

		private void LoadDifficulty()
		{
			if (_minigame != null) {
				ProfileMinigameLevel minigameLevel = ProfileLevel.Instance.GetMinigameLevel (_minigame);
				// For example, a stored 5 loads as 3 and a stored -1 loads as 0.
				int diffNum = Mathf.Clamp( minigameLevel.Difficulty.Value, 0, 3 );
				_difficulty = (MinigameDifficulty)diffNum;
				UpdateDifficultyLabel ();
				UpdateDifficultyButtonStates ();
			}
		}

		/// <summary>
		/// Updates the label first, then saves the choice to the profile when a minigame is set, so
		/// LoadDifficulty restores it on the next visit; the arrows are refreshed last.
		/// </summary>
		private void SetDifficultyLevel(int difficultyLevel)
		{
			_difficulty = (MinigameDifficulty)difficultyLevel;
			UpdateDifficultyLabel ();

			if ( _minigame != null )
			{
				ProfileMinigameLevel minigameLevel = ProfileLevel.Instance.GetMinigameLevel( _minigame );
				minigameLevel.SetCurrentDifficulty( difficultyLevel );
			}
			UpdateDifficultyButtonStates();
		}

		private void UpdateDifficultyButtonStates()
		{
			// Training disables the decrease arrow and Veteran the increase arrow; every other
			// value enables both.
			if ( _difficulty == MinigameDifficulty.Training)
			{
				DecreaseDifficulty.interactable = false;
			}
			else
			{
				DecreaseDifficulty.interactable = true;
			}

			if ( _difficulty == MinigameDifficulty.Veteran)
			{
				IncreaseDifficulty.interactable = false;
			}
			else
			{
				IncreaseDifficulty.interactable = true;
			}
		}

		private IEnumerator PlayExperienceGainAnimation()
		{
			int lastObservedXP = minigameLevel.ExperienceLastObserved.Value;

			int targetXP = minigameLevel.Experience.Value;
			// When a level-up is due, the meter stops at the threshold. For example, with last
			// seen 80, current 130 and required 100, the meter runs to 100; if the level-up
			// succeeds, last observed becomes 100 rather than 130 and the reward page opens.
			if ( minigameLevel.CanLevelUp() )
			{
				targetXP = minigameLevel.RequiredExperience.Value;
			}
			yield return StartCoroutine( LevelMeter.AnimateXPGain( targetXP ) );

			if ( minigameLevel.TryToLevelUp() )
			{
				minigameLevel.UpdateLastObservedExperience( targetXP );
				NavigateToRewardPageForCurrentMinigameLevel();
			}
			else
			{
				// Without a level-up, the last observed experience is updated with no explicit
				// target.
				minigameLevel.UpdateLastObservedExperience();
			}
		}
	}
}
