namespace Profile
{
    using System;
    using System.Collections.Generic;
    using CodeStage.AntiCheat.ObscuredTypes;
    using Pages.Minigames;
    using UnityEngine;

    /// <summary>
    /// The player's profile: total experience (saved in ObscuredPrefs "Profile_Experience"),
    /// which unlocks the ranks, and one ProfileMinigameLevel per minigame type. Ranks[i].Index
    /// must equal i; the first rank is always unlocked.
    /// </summary>
    public class ProfileLevel : Singleton<ProfileLevel>
    {
        const string kExperienceKey = "Profile_Experience";

        public MinigameProgressionData minigameProgressionData;
        public MissionLevelShields levelShields;

        [Tooltip("Every rank, ordered by Index")]
        public Rank[] Ranks;

        public Rewards.IntelRewardData IntelRewardData;
        public Rewards.XPRewardData XPRewardData;

        private readonly Dictionary<Type, ProfileMinigameLevel> _minigameLevels = new Dictionary<Type, ProfileMinigameLevel>();
        private Rank[] _loadedRanks;

        protected override void Awake()
        {
            base.Awake();
            LoadRanks();
        }

        /// <summary>
        /// The progress of the minigame's type; the same object is returned on every call.
        /// </summary>
        public ProfileMinigameLevel GetMinigameLevel(Minigame minigame)
        {
            return GetMinigameLevel(minigame.GetType(), minigame.GameName);
        }

        public void AddExperience(int xp)
        {
            ObscuredPrefs.SetInt(kExperienceKey, ObscuredPrefs.GetInt(kExperienceKey, 0) + xp);
        }

        public float GetExperience()
        {
            return ObscuredPrefs.GetInt(kExperienceKey, 0);
        }

        /// <summary>
        /// Unlocks the next rank when the total experience reaches its requirement; one rank per
        /// call.
        /// </summary>
        public bool TryToRankUp()
        {
            Rank current = GetCurrentRank();
            int nextIndex = current.Index + 1;
            if (nextIndex < Ranks.Length && GetExperience() >= Ranks[nextIndex].RequiredExperience)
            {
                Ranks[nextIndex].UnlockRank();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The highest unlocked rank; never null while Ranks has entries.
        /// </summary>
        public Rank GetCurrentRank()
        {
            LoadRanks();
            for (int i = Ranks.Length - 1; i > 0; i--)
            {
                if (Ranks[i].Unlocked)
                {
                    return Ranks[i];
                }
            }
            return Ranks[0];
        }

        public Rank GetNextRank()
        {
            return Ranks[GetCurrentRank().Index + 1];
        }

        public int GetIntelSortLevel()
        {
            return GetMinigameLevel(typeof(Pages.Minigames.IntelSort.IntelSortMinigame), Pages.Minigames.IntelSort.IntelSortMinigame.MiniGameName).Level.Value;
        }

        public int GetMapDecoderLevel()
        {
            return GetMinigameLevel(typeof(Pages.Minigames.MapDecoder.MapDecoderMinigame), Pages.Minigames.MapDecoder.MapDecoderMinigame.MiniGameName).Level.Value;
        }

        public int GetCodebreakerLevel()
        {
            return GetMinigameLevel(typeof(Pages.Minigames.Codebreaker.CodebreakerMinigame), Pages.Minigames.Codebreaker.CodebreakerMinigame.MiniGameName).Level.Value;
        }

        private ProfileMinigameLevel GetMinigameLevel(Type minigameType, string displayName)
        {
            ProfileMinigameLevel level;
            if (!_minigameLevels.TryGetValue(minigameType, out level))
            {
                level = new ProfileMinigameLevel(minigameType.Name, displayName, minigameProgressionData);
                _minigameLevels.Add(minigameType, level);
            }
            return level;
        }

        /// <summary>
        /// Reads each rank's saved unlock state once per Ranks array and unlocks the first rank.
        /// </summary>
        private void LoadRanks()
        {
            if (Ranks == null || Ranks.Length == 0 || _loadedRanks == Ranks)
            {
                return;
            }

            Array.Sort(Ranks, (a, b) => a.Index.CompareTo(b.Index));
            foreach (Rank rank in Ranks)
            {
                rank.LoadRank();
            }
            if (!Ranks[0].Unlocked)
            {
                Ranks[0].UnlockRank();
            }
            _loadedRanks = Ranks;
        }
    }
}
