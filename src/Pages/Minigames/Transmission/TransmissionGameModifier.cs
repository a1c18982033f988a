/*
 * Holds the transmission game's settings in static fields that TransmissionMinigame reads when a
 * game is prepared. Each setting gets one value-change control with increment, decrement and
 * display callbacks. Because the fields are static, every instance shares them and changed values
 * outlive this component.
 */
using UnityEngine;

namespace Pages.Minigames.Transmission
{
    public class TransmissionGameModifier : GameModifier
    {
        public static int NumberOfTuners = 5;
        public static int MaxNumberOfAffectedTuners = 2;
        public static float GameLength = 60f;
        public static float SignalStrenghtForScoreing = 0.4f;
        public static float PointsPerSecondOfStrongSignal = 3f;

        public ValueChangeUI NumberOfTunersVCU;
        public ValueChangeUI MaxNumberOfAffectedTunersVCU;
        public ValueChangeUI GameLengthVCU;
        public ValueChangeUI SignalStrengthForScoreVCU;
        public ValueChangeUI PointsPerSecondOfStrongSignalVCU;

        protected override void Awake()
        {
            base.Awake();

            // The tuner count steps between 2 and MAX_NUMBER_OF_REGULATORS (5).
            NumberOfTunersVCU.SetUpIntValueChangeUI(nameof(NumberOfTuners), () =>
            {
                if (NumberOfTuners < RegulatorBar.MAX_NUMBER_OF_REGULATORS)
                {
                    NumberOfTuners++;
                }
            }, () =>
            {
                if (NumberOfTuners > 2)
                {
                    NumberOfTuners--;
                }
            }, () =>
            {
                NumberOfTunersVCU.Value.text = NumberOfTuners.ToString("0");
            });

            // Links per tuner step between 0 and 3; the minigame further caps this at one less
            // than the tuner count.
            MaxNumberOfAffectedTunersVCU.SetUpIntValueChangeUI(nameof(MaxNumberOfAffectedTuners), () =>
            {
                if (MaxNumberOfAffectedTuners < (RegulatorBar.MAX_NUMBER_OF_REGULATORS - 2))
                {
                    MaxNumberOfAffectedTuners++;
                }
            }, () =>
            {
                if (MaxNumberOfAffectedTuners > 0)
                {
                    MaxNumberOfAffectedTuners--;
                }
            }, () =>
            {
                MaxNumberOfAffectedTunersVCU.Value.text = MaxNumberOfAffectedTuners.ToString("0");
            });

            // The length in seconds moves in 15-second steps between 15 and 300, starting from 60.
            GameLengthVCU.SetUpIntValueChangeUI(nameof(GameLength), () =>
            {
                if (GameLength < 300)
                {
                    GameLength += 15;
                }
            }, () =>
            {
                if (GameLength > 15)
                {
                    GameLength -= 15;
                }
            }, () =>
            {
                GameLengthVCU.Value.text = GameLength.ToString("0");
            });

            // The threshold moves in 0.1 steps, guarded at 0.2 and 0.9. The label rounds the
            // percentage, e.g. 0.4 shows as "Signal STR: 40%".
            SignalStrengthForScoreVCU.SetUpIntValueChangeUI(nameof(SignalStrenghtForScoreing), () =>
            {
                if (SignalStrenghtForScoreing < 0.9f)
                {
                    SignalStrenghtForScoreing += 0.1f;
                }
            }, () =>
            {
                if (SignalStrenghtForScoreing > 0.2f)
                {
                    SignalStrenghtForScoreing -= 0.1f;
                }
            }, () =>
            {
                SignalStrengthForScoreVCU.Value.text = string.Format("Signal STR: {0}%", (SignalStrenghtForScoreing * 100).ToString("0"));
            });

            // Points per second step by 1 between 1 and 30.
            PointsPerSecondOfStrongSignalVCU.SetUpIntValueChangeUI(nameof(PointsPerSecondOfStrongSignal), () =>
            {
                if (PointsPerSecondOfStrongSignal < 30)
                {
                    PointsPerSecondOfStrongSignal += 1;
                }
            }, () =>
            {
                if (PointsPerSecondOfStrongSignal > 1)
                {
                    PointsPerSecondOfStrongSignal -= 1;
                }
            }, () =>
            {
                PointsPerSecondOfStrongSignalVCU.Value.text = string.Format("{0}", PointsPerSecondOfStrongSignal);
            });
        }

    }
}
