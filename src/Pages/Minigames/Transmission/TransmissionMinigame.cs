/*
 * Runs the tuning minigame. Prepare reads the static settings, spawns regulator bars under a
 * parent, links them at random and scatters their markers. While the game is playing, Update sums
 * every bar's distance to its target. Within the scoring range intel accrues per second, and
 * within 5 units in total the game is won; otherwise it is lost when the reactive timer reaches
 * zero. Finishing publishes the score to the leaderboard through a state subscription, and the
 * result's bonuses depend on victory.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Pages.Minigames.Transmission
{
	using UnityObject = UnityEngine.Object;

   public class TransmissionMinigame : Minigame
   {
       public GameObject RegulatorBarPrefab;
       public Transform RegulatorBarsParent;
       public QualityMeter QualityMeter;
       public Image TimerBackground;
       public Text PointsCounter;

       /// <summary>
       /// Filled in Prepare; Update and the distance checks assume it is set.
       /// </summary>
       RegulatorBar[] _regulatorBarsSpawned;

       MinigameDifficulty _gameDifficulty;
       float _intelPerSecondOfInRange;
       float _intelGathered;
       bool _victory;

       /// <summary>
       /// Subscribers observe state changes, including the leaderboard hook added in Prepare.
       /// </summary>
       readonly ReactiveProperty<MinigameState> _state = new ReactiveProperty<MinigameState>();
       ReactiveProperty<float> _gameTimeLeft = new ReactiveProperty<float>();

       public override IReadOnlyReactiveProperty<MinigameState> State
       {
           get { return _state; }
       }

        public IReadOnlyReactiveProperty<float> TimeLeft
        {
            get { return _gameTimeLeft; }
        }

        public static string MiniGameName
       {
           get { return "TRANSMISSION"; }
       }

       public override string GameName
       {
           get { return MiniGameName; }
       }

       /// <summary>
       /// Must run before StartGame, because it builds the bars that Update reads.
       /// </summary>
       public override void Prepare(MinigameDifficulty minigameDifficulty)
       {
            Leaderboard.LeaderboardSelector.MarkTransmissionAsNeedingUpdate();

            _gameDifficulty = minigameDifficulty;
            _intelGathered = 0;
            int numberOfTunersToSpawn = TransmissionGameModifier.NumberOfTuners;
            _victory = false;

            _gameTimeLeft.Value = TransmissionGameModifier.GameLength;
            // Shows the elapsed fraction of the game, e.g. 45 of 60 seconds left fills 0.25; here
            // it starts at 0.
            BackgroundTimerVisualization(1 - _gameTimeLeft.Value / TransmissionGameModifier.GameLength);

            // ReactiveProperty emits its current value on subscribe, so a non-positive length
            // would end the game at once; the modifier keeps the length at 15 or more.
            _gameTimeLeft
                .Subscribe(timeLeft =>
                {
                    if (timeLeft <= 0)
                    {
                        EndOfGame(false);
                    }
                })
                .AddTo(this);

            int numberOfConnections = TransmissionGameModifier.MaxNumberOfAffectedTuners;
            // Bars must exist before links are made, and links must exist before the random start,
            // so the starting moves already push linked bars.
            _regulatorBarsSpawned = SpawnRegulatorBars(numberOfTunersToSpawn);

            // 2 is the largest multiplier a link may have.
            CreateRegulatorBarConnections(numberOfConnections, 2f);
            for (int i = 0; i < _regulatorBarsSpawned.Length; i++)
            {
                _regulatorBarsSpawned[i].SetToRandomStartingPosition();
            }

            _intelPerSecondOfInRange = TransmissionGameModifier.PointsPerSecondOfStrongSignal;

            QualityMeter.Prepare(TransmissionGameModifier.SignalStrenghtForScoreing);
            PointsCounter.text = "0";

            State
                .Where(state => state == MinigameState.Finished)
                .Subscribe(_ =>
                {
                    SendScoreToLeaderboards();
                })
                .AddTo(this);
        }

       public override void StartGame()
       {
           _state.Value = MinigameState.Playing;
       }

        private void SendScoreToLeaderboards()
        {
            Leaderboard.LeaderboardSelector.RecordScoreTransmission(GetResult().ScoreBreakdown.GetTotalScore());
        }

        void BackgroundTimerVisualization(float fillValue)
        {
            TimerBackground.fillAmount = fillValue;
        }

        /// <summary>
        /// Bonus added on a win; unlisted difficulties give 1.
        /// </summary>
        public float IntelRewardPerDifficulty(MinigameDifficulty minigameDifficulty)
       {
            switch (minigameDifficulty)
            {
                case MinigameDifficulty.Beginner:
                    return 20;
                case MinigameDifficulty.Intermediate:
                    return 50;
                case MinigameDifficulty.Hard:
                    return 100;
                case MinigameDifficulty.Veteran:
                    return 250;
                default:
                    return 1;
            }
       }

       public override void PauseGame()
       {
           _state.Value = MinigameState.Paused;
       }

       public override void ResumeGame()
       {
           _state.Value = MinigameState.Playing;
       }

       public override MinigameResult GetResult()
       {
            // The base score is the gathered intel, rounded, and both bonuses are zero unless the
            // game is won. For example, a win with 20 s left at 3 points per second adds a time
            // bonus of 60.
            ScoreBreakdown resultBreakdown = new ScoreBreakdown(
                Mathf.RoundToInt(_intelGathered),
                _victory,
                new ScoreBreakdown.ScoreEntry("Difficulty Bonus", Mathf.RoundToInt(_victory? IntelRewardPerDifficulty(_gameDifficulty) : 0), ScoreBreakdown.ScoreAffector.Add),
                new ScoreBreakdown.ScoreEntry("Time in Range Bonus", Mathf.RoundToInt(_victory? _intelPerSecondOfInRange * _gameTimeLeft.Value : 0), ScoreBreakdown.ScoreAffector.Add)
            );
            return new MinigameResult(_victory, resultBreakdown);
       }

       RegulatorBar[] SpawnRegulatorBars(int numberOfRegulators)
       {
           // The error is only logged; an empty array is still returned.
           if (numberOfRegulators == 0)
           {
               Debug.LogError("Number of regulators is set to 0");
           }
           RegulatorBar[] regulators = new RegulatorBar[numberOfRegulators];
           for (int i = 0; i < numberOfRegulators; i++)
           {
               regulators[i] = CreateRegulatorBar();
               regulators[i].name = string.Format("Regulator bar {0}", i);
           }
           return regulators;
       }

       void CreateRegulatorBarConnections(int maxNumberOfAffectedTuners, float maxImpactValue)
       {
           maxNumberOfAffectedTuners = Mathf.Min(maxNumberOfAffectedTuners, _regulatorBarsSpawned.Length - 1); // Can be affected by all other tuners except itself maximum!

           for (int i = 0; i < _regulatorBarsSpawned.Length; i++)
           {
               // Each bar picks from a fresh copy of the list without itself, so no bar links to
               // itself.
               List<RegulatorBar> regulatorBarsWeCanUse = new List<RegulatorBar>(_regulatorBarsSpawned);
               regulatorBarsWeCanUse.Remove(_regulatorBarsSpawned[i]);

               // The int Range excludes its upper bound, so 0 up to the cap links are drawn; 0
               // means the bar gets no link array.
               int amountOfConnectionFromOneTuner = UnityEngine.Random.Range(0, maxNumberOfAffectedTuners + 1);

               if (amountOfConnectionFromOneTuner > 0)
               {
                   _regulatorBarsSpawned[i].SpawnConnection(amountOfConnectionFromOneTuner, maxImpactValue, regulatorBarsWeCanUse);
               }
           }
       }

       RegulatorBar CreateRegulatorBar()
       {
           GameObject go = UnityObject.Instantiate(RegulatorBarPrefab);
           // Position and scale are reset after parenting, so the bar sits at the parent's origin
           // at unit scale whatever the prefab held.
           go.transform.SetParent(RegulatorBarsParent);
           go.transform.localPosition = Vector3.zero;
           go.transform.localScale = Vector3.one;

           RegulatorBar regulatorBar = go.GetComponent<RegulatorBar>();
           regulatorBar.SetUp(this);

           return regulatorBar;
       }

       bool CheckIfPlayerTunedInRange(float range, bool setQuality)
       {
           float totalDistance = 0;
           for (int i = 0; i < _regulatorBarsSpawned.Length; i++)
           {
               totalDistance += _regulatorBarsSpawned[i].DistanceToTargetMarkerPosition;
           }

           if (setQuality == true)
           {
                // Quality is 1 minus the mean distance per bar over MAX_OFFSET, e.g. 5 bars with
                // 310 in total give 1 - 310/775 = 0.6.
                QualityMeter.SetSingalQuality(1 - ((totalDistance) / ( _regulatorBarsSpawned.Length *  RegulatorBar.MAX_OFFSET)));
           }
           
           return range >= totalDistance;
       }

       void Update()
        {
            if (_state.Value == MinigameState.Playing)
            {
                // The scoring range is the threshold's share of the maximum total, e.g. 0.4 × 155
                // × 5 = 310, so scoring starts at a quality of 0.6 or better.
                if (CheckIfPlayerTunedInRange(TransmissionGameModifier.SignalStrenghtForScoreing * (RegulatorBar.MAX_OFFSET * _regulatorBarsSpawned.Length), true))
                {
                    _intelGathered += _intelPerSecondOfInRange * Time.deltaTime;
                    PointsCounter.text = _intelGathered.ToString("0");

                        // A win returns before the timer ticks, leaving the remaining time for the
                        // time bonus.
                        if (CheckIfPlayerTunedInRange(5, false))
                        {
                            EndOfGame(true);
                            return;
                        }
                }

                // Time runs down whether or not the player is in range; reaching zero triggers the
                // subscription from Prepare.
                _gameTimeLeft.Value -= Time.deltaTime;
                BackgroundTimerVisualization(1 - _gameTimeLeft.Value / TransmissionGameModifier.GameLength);
 
            }           
        }

       /// <summary>
       /// Setting Finished stops Update's work and fires the leaderboard subscription.
       /// </summary>
       void EndOfGame(bool victory)
       {
           _victory = victory;
           _state.Value = MinigameState.Finished;
       }

       /// <summary>
       /// Stored with ObscuredPrefs under a fixed key; returns 0 when none is saved.
       /// </summary>
       public override int GetHighscore()
       {
           return ObscuredPrefs.GetInt(GetHighscoreKey(), 0);
       }

       public override void SetHighscore(int score)
       {
           ObscuredPrefs.SetInt(GetHighscoreKey(), score);
           ObscuredPrefs.Save();
       }

       protected override string GetHighscoreKey()
       {
           return "Highscore_Transmission";
       }
   }
}
