/*
 * Inspector-set tuning for one MinigameDifficulty; many fields share names with CardsProvider's
 * runtime settings.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace Pages.Minigames.IntelSort
{
    public class DifficultyLevel : MonoBehaviour
    {
        public MinigameDifficulty Difficulty;
        public bool UseBombs;
        /// <summary>
        /// Kept within 0 to 1, the range of the roll CardsProvider compares its BombCardChance
        /// against.
        /// </summary>
        [Range(0, 1)]
        public float BombCardChance;
        public int NextSymbolAfter;
        public float BombDetonateDelay;
        public int BombScorePenalty;
        public int RegularCardTypesUsedAmount;
        public int RegularCardsAmount;
        public int StreakStartCap;
        public float StreakTimer;

        public int PerfectScoreBonus;
        public int ScoreMultipler;
        public float TimeLimit;

        void Awake()
        {
        }
    }
}
