/*
 * Runs the Map Decoder minigame by joining its lives, timer and rounds into one game state. Awake
 * sets the starting lives. Prepare picks the difficulty and spawns the first round. StartGame,
 * PauseGame and ResumeGame switch the state and pause or run the timer. Running out of rounds,
 * lives or time sets Finished, which records stats and challenges and sends the best score to the
 * leaderboard. The state is also copied into the static CurrentMinigameState.
 */
using System.Linq;
using UnityEngine;
using UniRx;
using Audio;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Pages.Minigames.MapDecoder
{
	public class MapDecoderMinigame : Minigame
	{
		public RoundsManager RoundsManager;
		public int LifesAmount;
		private LifesManager _lifesManager;
		private TimeManager _timeManager;

		public AudioFileDetails BackgroundAudio;
		public DifficultyLevel[] DifficultyLevels;
		private DifficultyLevel _difficultyLevel;

		public const string MiniGameName = "ARMY";
		private readonly ReactiveProperty<MinigameState> _state = new ReactiveProperty<MinigameState>();
		public static MinigameState CurrentMinigameState { get; private set; }

		private void Awake()
		{
			_lifesManager = GetComponent<LifesManager>();
			_timeManager = GetComponent<TimeManager>();
			// Set in Awake so that LifesManager.Start, which runs later, loads it; the debug value
			// replaces it.
			_lifesManager.StartLifes = LifesAmount;

			if (MapDecoderMinigameDebug.UseDebug)
			{
				_lifesManager.StartLifes = MapDecoderMinigameDebug.LifeAmount;
			}
		}

		private void Start()
		{
			Leaderboard.LeaderboardSelector.MarkMapDecoderAsNeedingUpdate();

			// Three end conditions set Finished. ReactiveProperty only notifies on a change, so a
			// later second condition does not rerun the finish handlers.
			RoundsManager.IsLastRoundFinished
				.Where(x => x)
				.Subscribe(_ => _state.Value = MinigameState.Finished)
				.AddTo(this);

			_lifesManager.HasDied
				.Where(x => x)
				.Subscribe(_ => _state.Value = MinigameState.Finished)
				.AddTo(this);

			_timeManager.HasEnded
				.Where(x => x)
				.Subscribe(_ => _state.Value = MinigameState.Finished)
				.AddTo(this);

			_state
				.Where(state => state == MinigameState.Finished)
				.Subscribe(_ => {
					// Success needs the last round done with a life left; running out of time
					// first counts as failure.
					bool wasSuccessful = RoundsManager.IsLastRoundFinished.Value && _lifesManager.Lifes.Value > 0;
					if (wasSuccessful)
					{
						// For example, 2 lives with 35 seconds left completes Double Time, while 1
						// life with 8 seconds completes Last Legs.
						if (_lifesManager.Lifes.Value >= 1 && _timeManager.TimeLeft.Value >= 30) {
							ChallengeManager.TryCompleteChallenge ("Double Time");
						}
						if (_lifesManager.Lifes.Value == 1 && _timeManager.TimeLeft.Value <= 10) {
							ChallengeManager.TryCompleteChallenge ("Last Legs");
						}
						if (_lifesManager.Lifes.Value == _lifesManager.StartLifes) {
							ChallengeManager.TryCompleteChallenge ("No Person Left Behind");
						}
						// Perfect wins in a row are counted across sessions. Three in a row
						// records 3. A win that lost a life resets the count to 0, and a failed
						// game leaves it alone.
						if ( _lifesManager.Lifes.Value == _lifesManager.StartLifes) {
							int perfectStreakCounter = ObscuredPrefs.GetInt("MapDecoderPerfectStreakCounter", 0);
							perfectStreakCounter++;
							RecordStat ("Best Perfect Game Streak", perfectStreakCounter, StatGathering.StatType.GetGreater, false);
							ObscuredPrefs.SetInt ("MapDecoderPerfectStreakCounter", perfectStreakCounter);
						} else {
							ObscuredPrefs.SetInt ("MapDecoderPerfectStreakCounter", 0);
						}
					}
					// Stats are recorded on every finish, successful or not, but the fastest game
					// only on a successful one.
					RecordStat ("Best Score", GetResult().ScoreBreakdown.GetTotalScore(), StatGathering.StatType.GetGreater, false);
					if (wasSuccessful) {
						// Elapsed time is TimeLimit minus TimeLeft, rounded to two decimals: 90 −
						// 37.456 gives 52.54.
						RecordStat ("Fastest Game", float.Parse((_timeManager.TimeLimit.Value - _timeManager.TimeLeft.Value).ToString ("F2")), StatGathering.StatType.GetLower, false);
					}
					RecordStat ("Games Played", 1, StatGathering.StatType.Increase, true);
				})
				.AddTo(this);

			// Merge listens to the State of every round published so far, and each Failure costs
			// one life.
			RoundsManager.CurrentRound
				.Where(x => x != null)
				.Select(r => r.State)
				.Merge()
				.Where(s => s == RoundState.Failure)
				.Subscribe(_ => _lifesManager.TakeLife())
				.AddTo(this);

			RoundsManager.CurrentRound
				.Where(x => x != null)
				.Select(r => r.State)
				.Merge()
				.Where(s => s == RoundState.Success)
				.Subscribe(_ => {
					ChallengeManager.TryCompleteChallenge ("A to B");
				})
				.AddTo(this);

			// Negative counts are dropped; 0 completes Direct Route, and 9 completes both
			// Unnecessary Steps and Scenic Route.
			RoundsManager.CurrentRound
				.Where(x => x != null)
				.Select(r => r.UnnecessarySteps)
				.Merge()
				.Where(s => s >= 0)
				.Subscribe(s => {
					print(s);
					if (s == 0)
					{
						ChallengeManager.TryCompleteChallenge("Direct Route");
					}
					if (s >= 4)
					{
						ChallengeManager.TryCompleteChallenge("Unnecessary Steps");
					}
					if (s >= 8)
					{
						ChallengeManager.TryCompleteChallenge("Scenic Route");
					}
				})
				.AddTo(this);

			State
				.Where(s => s == MinigameState.Finished)
				.Subscribe(_ => SendScoreToLeaderboards())
				.AddTo(this);

			State
				.Subscribe(currentState => {
					CurrentMinigameState = currentState;
				})
				.AddTo(this);
		}

		private void SendScoreToLeaderboards()
		{
			// A score only replaces the stored highscore when it is higher, and the leaderboard
			// gets the stored best.
			int totalScore = GetResult().ScoreBreakdown.GetTotalScore();
			if (totalScore > GetHighscore ())
			{
				SetHighscore (totalScore);
			}
			Leaderboard.LeaderboardSelector.RecordScoreMapDecoder(GetHighscore ());
		}

		public override string GameName { get { return MiniGameName; } }

		public override IReadOnlyReactiveProperty<MinigameState> State { get { return _state; } }

		public override void Prepare(MinigameDifficulty minigameDifficulty)
		{
			// FirstOrDefault yields null when nothing matches, so an entry is needed for each
			// difficulty. Debug values overwrite fields on the chosen component itself.
			_difficultyLevel = DifficultyLevels
				.FirstOrDefault(d => d.Difficulty == minigameDifficulty);

			if (MapDecoderMinigameDebug.UseDebug)
			{
				_difficultyLevel.BombsAmount = MapDecoderMinigameDebug.BombsAmount;
				_difficultyLevel.DifficultyMultipler = MapDecoderMinigameDebug.DifficultyMultipler;
				_difficultyLevel.MapShapes = MapDecoderMinigameDebug.MapShape;
				_difficultyLevel.RoundsAmount = MapDecoderMinigameDebug.RoundsAmount;
				_difficultyLevel.TimeLimit = MapDecoderMinigameDebug.TimeLimit;
			}

			_timeManager.StartTimeLimit = _difficultyLevel.TimeLimit;

			// The difficulty is set before SpawnNewRound builds the first round.
			RoundsManager.DifficultyLevel = _difficultyLevel;
			RoundsManager.SpawnNewRound();
		}

		public override void StartGame()
		{
			_timeManager.PauseTime = false;
			_state.Value = MinigameState.Playing;
			AudioMasterSystem.PlayBackgroundMusicAudio(BackgroundAudio);
		}

		public override void PauseGame()
		{
			// A finished game stays finished.
			if (_state.Value != MinigameState.Finished)
			{
				_timeManager.PauseTime = true;
				_state.Value = MinigameState.Paused;
			}
		}

		public override void ResumeGame()
		{
			if (_state.Value == MinigameState.Paused)
			{
				_timeManager.PauseTime = false;
				_state.Value = MinigameState.Playing;
			}
		}

		public override MinigameResult GetResult()
		{
			bool wasSuccessful = RoundsManager.IsLastRoundFinished.Value && 
			                     _lifesManager.Lifes.Value > 0;

			// 10 points per whole second left, and LifeBonus per life: 42.8 s, 2 lives and
			// LifeBonus 50 give 420 and 100.
			ScoreBreakdown scoreBreakdown = new ScoreBreakdown(
				_difficultyLevel.BaseScore,
				wasSuccessful, 
				new ScoreBreakdown.ScoreEntry {
					key = "Time Bonus",
					affector = ScoreBreakdown.ScoreAffector.Add,
					points = 10*Mathf.FloorToInt(_timeManager.TimeLeft.Value)
				},
				new ScoreBreakdown.ScoreEntry {
					key = "Life Bonus",
					affector = ScoreBreakdown.ScoreAffector.Add,
					points = _lifesManager.Lifes.Value * _difficultyLevel.LifeBonus
				},
				new ScoreBreakdown.ScoreEntry {
					key = "Difficulty Multiplier",
					affector = ScoreBreakdown.ScoreAffector.Multiply,
					points = _difficultyLevel.DifficultyMultipler
				}
			);

			return new MinigameResult()
			{
				ScoreBreakdown = scoreBreakdown,
				Success = wasSuccessful
			};
		}

		public override int GetHighscore()
		{
			// Returns 0 when nothing is stored; SetHighscore saves at once.
			return ObscuredPrefs.GetInt(GetHighscoreKey(), 0);
		}

		public override void SetHighscore(int score)
		{
			ObscuredPrefs.SetInt(GetHighscoreKey(), score);
			ObscuredPrefs.Save();
		}

		protected override string GetHighscoreKey()
		{
			return "Highscore_MapDecoder";
		}
	}
}
