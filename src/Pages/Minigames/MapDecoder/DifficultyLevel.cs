/*
 * Inspector settings for one Map Decoder difficulty; Prepare picks the entry whose Difficulty
 * matches.
 */
using UnityEngine;

namespace Pages.Minigames.MapDecoder
{
	public class DifficultyLevel : MonoBehaviour
	{
		public MinigameDifficulty Difficulty;
		public DifficultyLevelMapShapes[] MapShapes;
		public int DifficultyMultipler;
		public int BombsAmount;
		public int RoundsAmount;
		public int BaseScore;
		public int LifeBonus;
		public int TimeLimit;
	}
}
