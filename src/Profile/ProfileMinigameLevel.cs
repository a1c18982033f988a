namespace Profile
{
    using CodeStage.AntiCheat.ObscuredTypes;
    using Pages.Minigames;
    using UniRx;
    using UnityEngine;

    /// <summary>
    /// The saved progress of one minigame: level, cumulative experience, the experience already
    /// shown to the player and the chosen difficulty. Every value is kept in ObscuredPrefs under
    /// "&lt;key&gt;_Level", "_Experience", "_ExperienceLastObserved" and "_Difficulty". Levels only
    /// rise through TryToLevelUp, one per call.
    /// </summary>
    public class ProfileMinigameLevel
    {
        private readonly string _key;
        private readonly string _displayName;
        private readonly MinigameProgressionData _progressionData;

        private readonly ReactiveProperty<int> _level;
        private readonly ReactiveProperty<int> _experience;
        private readonly ReactiveProperty<int> _experienceLastObserved;
        private readonly ReactiveProperty<int> _requiredExperience;
        private readonly ReactiveProperty<int> _difficulty;

        /// <summary>
        /// The current level, starting at 1.
        /// </summary>
        public IReadOnlyReactiveProperty<int> Level { get { return _level; } }

        /// <summary>
        /// All experience earned in this minigame.
        /// </summary>
        public IReadOnlyReactiveProperty<int> Experience { get { return _experience; } }

        /// <summary>
        /// The cumulative experience the level meter has already shown.
        /// </summary>
        public IReadOnlyReactiveProperty<int> ExperienceLastObserved { get { return _experienceLastObserved; } }

        /// <summary>
        /// The cumulative experience at which the current level is completed; 0 above the cap.
        /// </summary>
        public IReadOnlyReactiveProperty<int> RequiredExperience { get { return _requiredExperience; } }

        /// <summary>
        /// The saved difficulty, as the int value of MinigameDifficulty.
        /// </summary>
        public IReadOnlyReactiveProperty<int> Difficulty { get { return _difficulty; } }

        /// <param name="key">Prefix of the saved values, unique per minigame.</param>
        /// <param name="displayName">The minigame's name; the level is also mirrored to the
        /// PlayerPrefs key "&lt;displayName&gt;Level" that ProfileLevelIndicators reads.</param>
        public ProfileMinigameLevel(string key, string displayName, MinigameProgressionData progressionData)
        {
            _key = key;
            _displayName = displayName;
            _progressionData = progressionData;

            _level = new ReactiveProperty<int>(Mathf.Max(1, ObscuredPrefs.GetInt(LevelKey, 1)));
            _experience = new ReactiveProperty<int>(ObscuredPrefs.GetInt(ExperienceKey, 0));
            _experienceLastObserved = new ReactiveProperty<int>(ObscuredPrefs.GetInt(ExperienceLastObservedKey, 0));
            _difficulty = new ReactiveProperty<int>(ObscuredPrefs.GetInt(DifficultyKey, 0));
            _requiredExperience = new ReactiveProperty<int>(GetRequiredExperience(_level.Value));

            MirrorLevel();
        }

        private string LevelKey { get { return _key + "_Level"; } }
        private string ExperienceKey { get { return _key + "_Experience"; } }
        private string ExperienceLastObservedKey { get { return _key + "_ExperienceLastObserved"; } }
        private string DifficultyKey { get { return _key + "_Difficulty"; } }

        /// <summary>
        /// Adds experience without levelling up; the level only rises through TryToLevelUp.
        /// </summary>
        public void AddExperience(int xp)
        {
            _experience.Value += xp;
            ObscuredPrefs.SetInt(ExperienceKey, _experience.Value);
        }

        /// <summary>
        /// Progress within the current level, 0 to 1. At the top level the bar is full.
        /// </summary>
        public float GetExperienceInPercentage(MinigameProgressionData progressionData)
        {
            int level = _level.Value;
            if (!progressionData.CanLevelUp(level) || level > progressionData.levelRequiredXP.Length)
            {
                return 1f;
            }

            int levelStart = progressionData.GetRequiredXPToBeLevel(level);
            int levelWidth = progressionData.GetXPToLevel(level);
            return Mathf.Clamp01((float)(_experience.Value - levelStart) / levelWidth);
        }

        public bool HasUnobservedExperience()
        {
            return _experience.Value > _experienceLastObserved.Value;
        }

        /// <summary>
        /// True when the experience reaches the end of the current level and the level is below
        /// the cap.
        /// </summary>
        public bool CanLevelUp()
        {
            return _requiredExperience.Value > 0
                && _experience.Value >= _requiredExperience.Value
                && _progressionData.CanLevelUp(_level.Value);
        }

        /// <summary>
        /// Goes up one level when CanLevelUp allows it, and saves the new level.
        /// </summary>
        public bool TryToLevelUp()
        {
            if (!CanLevelUp())
            {
                return false;
            }

            int newLevel = _level.Value + 1;
            ObscuredPrefs.SetInt(LevelKey, newLevel);
            _requiredExperience.Value = GetRequiredExperience(newLevel);
            _level.Value = newLevel;
            MirrorLevel();
            return true;
        }

        /// <summary>
        /// Marks all experience as shown.
        /// </summary>
        public void UpdateLastObservedExperience()
        {
            UpdateLastObservedExperience(_experience.Value);
        }

        /// <summary>
        /// Marks the experience up to xp (cumulative) as shown.
        /// </summary>
        public void UpdateLastObservedExperience(int xp)
        {
            _experienceLastObserved.Value = xp;
            ObscuredPrefs.SetInt(ExperienceLastObservedKey, xp);
        }

        public void SetCurrentDifficulty(int difficulty)
        {
            _difficulty.Value = difficulty;
            ObscuredPrefs.SetInt(DifficultyKey, difficulty);
        }

        private int GetRequiredExperience(int level)
        {
            // Levels above the table (but within the cap) cannot be completed.
            if (level > 15 || level <= _progressionData.levelRequiredXP.Length)
            {
                return _progressionData.GetRequiredXPToReachLevel(level);
            }
            return 0;
        }

        private void MirrorLevel()
        {
            PlayerPrefs.SetInt(string.Format("{0}Level", _displayName), _level.Value);
        }
    }
}
