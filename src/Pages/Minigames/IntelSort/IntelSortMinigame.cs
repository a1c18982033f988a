/*
 * Runs one round of a card-sorting minigame. Awake hands the shared CardsQueue to the time, score,
 * streak and card-provider components on the same object, and Prepare then copies the chosen
 * difficulty's settings into them, so Awake must run before Prepare. Start wires reactive streams:
 * the round ends when the timer runs out or when the queue is empty and the provider is finished,
 * which sets the state to Finished and deactivates the queue. Reaching Finished records stats,
 * updates the perfect-game streak and highscore in ObscuredPrefs, reports to the leaderboard and
 * checks challenges. Per-card result subscriptions count sorted cards and bomb outcomes, and any
 * failure clears the perfect-sort flag that scoring and challenges read.
 */
using System.Linq;
using Audio;
using CodeStage.AntiCheat.ObscuredTypes;
using Leaderboard;
using Pages.Minigames.IntelSort.Cards;
using Pages.Minigames.IntelSort.Effects;
using UniRx;
using UnityEngine;

namespace Pages.Minigames.IntelSort
{
    public class IntelSortMinigame : Minigame
    {
        #region Constants
        /// <summary>
        /// Returned by GameName.
        /// </summary>
        public const string MiniGameName = "AIRFORCE";
        #endregion


        #region Members

        /// <summary>
        /// One queue shared by every helper component, so they all observe the same collection of
        /// cards.
        /// </summary>
        public CardsQueue CardsQueue;
        public DifficultyLevel[] DifficultyLevels;
        public AudioFileDetails BackgroundMusic;

        // States
        private readonly ReactiveProperty<MinigameState> _state = new ReactiveProperty<MinigameState>();
        /// <summary>
        /// Starts true and is only cleared when a card fails; it decides the perfect bonus, the
        /// perfect-game streak and the perfect challenges.
        /// </summary>
        private bool _perfectSort = true;

        // Scripts
        private TimeManager _timeManager;
        private ScoreManager _scoreManager;
        private StreakManager _streakManager;
        private CardsProvider _cardsProvider;
        private DifficultyLevel _difficultyLevel;
        private IntelSortEffects _effects;
        /// <summary>
        /// Set in PauseGame if the map-explosion effect was enabled, so ResumeGame can turn it back
        /// on.
        /// </summary>
        private bool m_ImageEffectActiveBeforePause;

        // Statistics
        private int diffusedBombs;
        /// <summary>
        /// The bomb counters and cardsSorted are raised by the card result subscriptions in Start
        /// and reported as stats when the round finishes.
        /// </summary>
        private int explodedBombs;
        private int challengesCompleted;
        private int cardsSorted;
        #endregion


        #region Properties
        /// <summary>
        /// Static copy of State, kept current by a subscription in Start, so other code can read
        /// the state without a reference to this instance.
        /// </summary>
        public static MinigameState CurrentMinigameState { get; private set; }
        public override Color PauseButtonColor => Color.white;

        /// <summary>
        /// When debug mode is on and this is set, Prepare uses it in place of the level matched by
        /// difficulty.
        /// </summary>
        private DifficultyLevel debugDifficultyLevel;
        private bool useDebug;

        #endregion


        #region Monobehaviors

        /// <summary>
        /// Fetches the sibling components and connects them; the score manager also needs the
        /// streak manager to compute streak score.
        /// </summary>
        private void Awake()
        {
            _timeManager = GetComponent<TimeManager>();
            _scoreManager = GetComponent<ScoreManager>();
            _streakManager = GetComponent<StreakManager>();
            _cardsProvider = GetComponent<CardsProvider>();
            _effects = GetComponent<IntelSortEffects>();

            _timeManager.CardsQueue = CardsQueue;
            _scoreManager.CardsQueue = CardsQueue;
            _scoreManager.StreakManager = _streakManager;
            _streakManager.CardsQueue = CardsQueue;
            _cardsProvider.CardsQueue = CardsQueue;
        }

        private void Start()
        {
            LeaderboardSelector.MarkIntelSortAsNeedingUpdate();


            // Stop game if cards queue is empty and provider is finished
            var gameOver = Observable.CombineLatest(
                CardsQueue.Cards.ObserveCountChanged(true), _cardsProvider.IsFinished,
                (queueCount, isFinished) => queueCount == 0 && isFinished);

            // The true argument on ObserveCountChanged makes it emit the current count at once, so
            // gameOver has a value before any card is added and CombineLatest can produce results
            // from the start.
            Observable.CombineLatest(_timeManager.HasEnded, gameOver, (timeHasEnded, isGameOver) => timeHasEnded || isGameOver)
                .Subscribe(hasEnded =>
                {
                    if (hasEnded)
                    {
                        // ReactiveProperty only notifies on a changed value, so later true
                        // emissions do not rerun the Finished handlers.
                        _state.Value = MinigameState.Finished;
                    }

                    // The queue accepts input exactly while the round has not ended.
                    CardsQueue.IsActive.Value = !hasEnded;
                })
                .AddTo(this);

            _state.Where(state => state == MinigameState.Finished)
                .Subscribe(_ =>
                {
                    if (_perfectSort)
                    {
                        // Counts consecutive perfect rounds: a stored 2 becomes 3, which is kept
                        // as the best streak if greater than the previous best.
                        var streakAmount = ObscuredPrefs.GetInt("IntelSortPerfectGameStreak");
                        streakAmount += 1;
                        RecordStat("Best Perfect Game Streak", streakAmount, StatGathering.StatType.GetGreater, false);
                        ObscuredPrefs.SetInt("IntelSortPerfectGameStreak", streakAmount);
                    }
                    else
                    {
                        // Any failed card in the round resets the streak.
                        ObscuredPrefs.SetInt("IntelSortPerfectGameStreak", 0);
                    }

                    // Elapsed time is the start limit minus time left; a 60 second limit with 12
                    // left records 48, kept only if lower than the stored value.
                    RecordStat("Fastest Game", _timeManager.StartTimeLimit - _timeManager.TimeLeft.Value, StatGathering.StatType.GetLower, false);
                    // GetResult builds a fresh breakdown here, so it reflects the values at the
                    // moment the round finished.
                    RecordStat("Best Score", GetResult().ScoreBreakdown.GetTotalScore(), StatGathering.StatType.GetGreater, false);
                    RecordStat("Planes Avoided", diffusedBombs, StatGathering.StatType.Increase, false);
                    RecordStat("Planes Crashed", explodedBombs, StatGathering.StatType.Increase, false);
                    RecordStat("Cards Sorted", cardsSorted, StatGathering.StatType.Increase, false);
                    RecordStat("Games Played", 1, StatGathering.StatType.Increase, true);
                })
                .AddTo(this);


            // A second Finished handler that updates the highscore, leaderboard and challenges.
            _state.Where(state => state == MinigameState.Finished)
                .Subscribe(_ => { SendScoreToLeaderboards(); })
                .AddTo(this);

            // Effects
            _timeManager.TimeLeft.Subscribe(timeLeft => { _effects.SetTimeLow(timeLeft < 5f); }).AddTo(this);
            // Any streak above zero shows the streak effect; a streak emission can replace the
            // Damaged state set when a card fails.
            _streakManager.Streak.Subscribe(streak => { _effects.SetState(streak > 0 ? IntelSortEffects.GameState.Streak : IntelSortEffects.GameState.Default); }).AddTo(this);

            // Achievements
            _streakManager.Streak.Subscribe(streak =>
            {
                // Challenges fire only when the streak equals one of these values exactly, so
                // jumping past one would skip it.
                switch (streak)
                {
                    case 10:
                        ChallengeManager.TryCompleteChallenge("10x");
                        break;
                    case 20:
                        ChallengeManager.TryCompleteChallenge("20x");
                        break;
                    case 30:
                        ChallengeManager.TryCompleteChallenge("30x");
                        break;
                    case 50:
                        ChallengeManager.TryCompleteChallenge("50x");
                        break;
                }
            }).AddTo(this);

            // Each added bomb card gets its own Result subscription, disposed with the card
            // through AddTo(e.Value).
            CardsQueue.Cards.ObserveAdd().Where(e => e.Value is BombCard).Subscribe(e =>
            {
                e.Value.Result.Subscribe(result =>
                {
                    if (result == CardResult.Success)
                    {
                        diffusedBombs += 1;

                        // Uses equality, so the challenge is attempted only on the third
                        // successful bomb of the round, not on later ones.
                        if (diffusedBombs == 3)
                            ChallengeManager.TryCompleteChallenge("Dodger");
                    }
                    else if (result == CardResult.Failure)
                    {
                        explodedBombs += 1;
                    }
                }).AddTo(e.Value);
            }).AddTo(this);

            // Runs for every card, bombs included, so a successful bomb also raises cardsSorted.
            CardsQueue.Cards.ObserveAdd().Subscribe(e =>
            {
                e.Value.Result.Where(r => r == CardResult.Success).Subscribe(_ => { cardsSorted += 1; }).AddTo(e.Value);
                e.Value.Result.Where(r => r == CardResult.Failure).Subscribe(_ =>
                {
                    _effects.SetState(IntelSortEffects.GameState.Damaged);
                    _perfectSort = false;
                }).AddTo(e.Value);
            }).AddTo(this);

            // State is the read-only view of _state declared below.
            State.Subscribe(currentState => { CurrentMinigameState = currentState; }).AddTo(this);
        }

        /// <summary>
        /// Stores the round's score only if it beats the saved highscore, then always reports the
        /// saved highscore: with 500 saved and 420 scored, 500 is sent.
        /// </summary>
        private void SendScoreToLeaderboards()
        {
            var result = GetResult();
            var score = result.ScoreBreakdown.GetTotalScore();
            
            if (score > GetHighscore())
            {
                SetHighscore(score);
            }

            LeaderboardSelector.RecordScoreIntelSort(GetHighscore());
            
            TryToCompleteChallenges(result);
        }

        /// <summary>
        /// SortCombo counts consecutive perfect, successful rounds; with 4 saved, another such
        /// round makes 5 and completes Perfectionist, while a sixth gives 6 and no challenge.
        /// </summary>
        private void TryToCompleteChallenges(MinigameResult result)
        {
            
            int sortCombo = ObscuredPrefs.GetInt("SortCombo");
            sortCombo += 1;
            
            if (_perfectSort && result.Success)
            {
                ChallengeManager.TryCompleteChallenge("Perfect Game");

                //if success and used 5 perfects in a row mission accomplished!
                if (sortCombo == 5)
                {
                    ChallengeManager.TryCompleteChallenge("Perfectionist");
                }
                ObscuredPrefs.SetInt ("SortCombo", sortCombo);
            }
            else
            {
                //reset
                ObscuredPrefs.SetInt ("SortCombo", 0);
            }

            // Writes the pref changes to storage.
            ObscuredPrefs.Save();
        }

        public override string GameName => MiniGameName;
        public override IReadOnlyReactiveProperty<MinigameState> State => _state;
        #endregion


        #region Methods

        public override void Prepare(MinigameDifficulty minigameDifficulty)
        {
            // DifficultyLevels needs an entry for every difficulty passed in, since FirstOrDefault
            // yields null and the lines below dereference the result.
            _difficultyLevel = DifficultyLevels.FirstOrDefault(l => l.Difficulty == minigameDifficulty);

            // Writes the debug page's static values into the selected level object itself.
            if (IntelSortMinigameDebug.UseDebug)
            {
                _difficultyLevel.UseBombs = IntelSortMinigameDebug.UseBombs;
                _difficultyLevel.BombCardChance = IntelSortMinigameDebug.BombCardChance;
                _difficultyLevel.BombScorePenalty = IntelSortMinigameDebug.BombScorePenalty;
                _difficultyLevel.BombDetonateDelay = IntelSortMinigameDebug.BombDetonateDelay;
                _difficultyLevel.StreakStartCap = IntelSortMinigameDebug.StreakStartCap;
                _difficultyLevel.StreakTimer = IntelSortMinigameDebug.StreakTimer;
                _difficultyLevel.TimeLimit = IntelSortMinigameDebug.TimeLimit;
                _difficultyLevel.ScoreMultipler = IntelSortMinigameDebug.ScoreMultipler;
                _difficultyLevel.RegularCardsAmount = IntelSortMinigameDebug.RegularCardsAmount;
                _difficultyLevel.RegularCardTypesUsedAmount = IntelSortMinigameDebug.RegularCardTypesUsedAmount;
                _difficultyLevel.NextSymbolAfter = IntelSortMinigameDebug.NextSymbolAfter;
                _difficultyLevel.PerfectScoreBonus = IntelSortMinigameDebug.PerfectScoreBonus;
            }

            if (IntelSortMinigameDebug.UseDebug && debugDifficultyLevel != null)
                _difficultyLevel = debugDifficultyLevel;
            
            // Pushes the level's settings into the helper components before the round starts.
            _cardsProvider.UseBombs = _difficultyLevel.UseBombs;
            _cardsProvider.BombCardChance = _difficultyLevel.BombCardChance;
            _cardsProvider.BombDetonateDelay = _difficultyLevel.BombDetonateDelay;
            _cardsProvider.BombScorePenalty = _difficultyLevel.BombScorePenalty;
            _cardsProvider.RegularCardTypesUsedAmount = _difficultyLevel.RegularCardTypesUsedAmount;
            _cardsProvider.RegularCardsAmount = _difficultyLevel.RegularCardsAmount;
            _cardsProvider.NextSymbolAfter = _difficultyLevel.NextSymbolAfter;

            _timeManager.StartTimeLimit = _difficultyLevel.TimeLimit;

            _streakManager.StreakTimer = _difficultyLevel.StreakTimer;
            _streakManager.StreakStartCap = _difficultyLevel.StreakStartCap;
        }

        /// <summary>
        /// Starts the timer and music; the state change is what makes the round count as playing.
        /// </summary>
        public override void StartGame()
        {
            _state.Value = MinigameState.Playing;
            _timeManager.PauseTime = false;
            AudioMasterSystem.PlayBackgroundMusicAudio(BackgroundMusic);
        }

        /// <summary>
        /// Stops the timer and only remembers the effect's enabled state; it does not disable the
        /// effect.
        /// </summary>
        public override void PauseGame()
        {
            _timeManager.PauseTime = true;
            _state.Value = MinigameState.Paused;
            
            if (Singleton<ImageEffect_MapExplosion>.Instance &&
                Singleton<ImageEffect_MapExplosion>.Instance.enabled)
            {
                this.m_ImageEffectActiveBeforePause = true;
            }
        }

        /// <summary>
        /// Re-enables the map-explosion effect only if it was on at pause time.
        /// </summary>
        public override void ResumeGame()
        {
            _timeManager.PauseTime = false;
            _state.Value = MinigameState.Playing;
            if (Singleton<ImageEffect_MapExplosion>.Instance &&
                this.m_ImageEffectActiveBeforePause)
            {
                Singleton<ImageEffect_MapExplosion>.Instance.enabled = true;
            }
        }

        public override MinigameResult GetResult()
        {
            // Success means the timer did not run out, so ending by emptying the queue counts as
            // success.
            var success = !_timeManager.HasEnded.Value;

            // The time bonus casts before doubling: 12.7 seconds left becomes 12, then 24 points.
            // The perfect bonus is added only if no card failed, and the difficulty multiplier is
            // passed as a Multiply entry.
            var scoreBreakdown = new ScoreBreakdown(
                0,
                success,
                new ScoreBreakdown.ScoreEntry("Time Remaining", (int) _timeManager.TimeLeft.Value * 2, ScoreBreakdown.ScoreAffector.Add),
                new ScoreBreakdown.ScoreEntry("Cards Sorted", _scoreManager.CardSortedScore, ScoreBreakdown.ScoreAffector.Add),
                new ScoreBreakdown.ScoreEntry("Streak Bonus", _scoreManager.CardStreakScore, ScoreBreakdown.ScoreAffector.Add),
                new ScoreBreakdown.ScoreEntry("Perfect Bonus", _perfectSort ? _difficultyLevel.PerfectScoreBonus : 0, ScoreBreakdown.ScoreAffector.Add),
                new ScoreBreakdown.ScoreEntry("Difficulty Multiplier", _difficultyLevel.ScoreMultipler, ScoreBreakdown.ScoreAffector.Multiply)
            );

            return new MinigameResult
            {
                Success = success,
                ScoreBreakdown = scoreBreakdown
            };
        }

        /// <summary>
        /// Reads the saved highscore from ObscuredPrefs under the fixed key.
        /// </summary>
        public override int GetHighscore()
        {
            return ObscuredPrefs.GetInt(GetHighscoreKey());
        }

        /// <summary>
        /// Saves immediately so the new highscore survives without a later Save call.
        /// </summary>
        public override void SetHighscore(int score)
        {
            ObscuredPrefs.SetInt(GetHighscoreKey(), score);
            ObscuredPrefs.Save();
        }

        protected override string GetHighscoreKey()
        {
            return "Highscore_IntelSort";
        }

        #endregion
    }
}
