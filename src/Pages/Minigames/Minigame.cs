/*
 * Defines the common surface of a minigame: its reactive state, a difficulty, setup and pause
 * control, results and a stored high score. It also holds helpers that map difficulties to
 * required levels. RecordStat forwards a value to the stat system under the concrete type's name,
 * so each minigame subclass keeps its own stat group.
 */
using UnityEngine;
using UnityEngine.Events;
using UniRx;
using Evrefen;

namespace Pages.Minigames {
	public abstract class Minigame : MonoBehaviour
	{
		public abstract string GameName { get; }
        public abstract IReadOnlyReactiveProperty<MinigameState> State { get; }
        public TextureSet BackgroundPhotos;
		public MinigameDifficulty _difficulty;
		public Challenges.ChallengeManager ChallengeManager;

        public virtual Color PauseButtonColor { get { return Color.black; } }

        public void RecordStat(string key, float value, StatGathering.StatType type, bool saveAfter = false)
        {
            StatGathering.StatGatherScript.UpdateStat(GetType().ToString(), key, value, type, saveAfter);
        }

        public abstract void Prepare(MinigameDifficulty minigameDifficulty);
        public abstract void StartGame();
        public abstract void PauseGame();
        public abstract void ResumeGame();
        public abstract MinigameResult GetResult();

        public abstract int GetHighscore();
        public abstract void SetHighscore(int score);
        protected abstract string GetHighscoreKey();
    }

    public static class MinigameDifficultyRequirements
    {
        /// <summary>
        /// Returns the level needed for a difficulty: 1, 4, 8 or 12. Any difficulty not listed
        /// falls back to 1.
        /// </summary>
        public static int GetDifficultyLevelRequirement(MinigameDifficulty diff)
        {
            int requirement = 1;
            switch (diff)
            {
                case MinigameDifficulty.Beginner:
                    requirement = 1;
                    break;
                case MinigameDifficulty.Intermediate:
                    requirement = 4;
                    break;
                case MinigameDifficulty.Hard:
                    requirement = 8;
                    break;
                case MinigameDifficulty.Veteran:
                    requirement = 12;
                    break;

            }
            return requirement;
        }

        /// <summary>
        /// Reverses the mapping above for exactly 1, 4, 8 and 12; any other level, such as 5,
        /// returns Beginner.
        /// </summary>
        public static MinigameDifficulty RetriveDifficulty(int level)
        {
            switch (level)
            {
                case 1:
                    return MinigameDifficulty.Beginner;
                case 4:
                    return MinigameDifficulty.Intermediate;
                case 8:
                    return MinigameDifficulty.Hard;
                case 12:
                    return MinigameDifficulty.Veteran;
                default:
                    return MinigameDifficulty.Beginner;
            }
        }
    }
}
