/*
 * Holds the XP needed for each level step and helpers that turn levels into XP totals and back.
 * Entry i is the XP for the step that starts at level i+1.
 */
using UnityEngine;

namespace Pages.Minigames
{
	public class MinigameProgressionData : ScriptableObject
	{
		public int[] levelRequiredXP;
		public Sprite[] shields;


		/// <summary>
		/// Out-of-range levels, including 0, return int.MaxValue.
		/// </summary>
		public int GetXPToLevel(int currentLevel)
		{
			if (currentLevel > 0 && currentLevel <= levelRequiredXP.Length)
			{
				return levelRequiredXP[currentLevel - 1];
			}
			else
			{
				return int.MaxValue;
			}
		}

		/// <summary>
		/// Sums the entries below the level: with [100, 200, 300], level 3 gives 300. Levels
		/// outside 1..Length throw.
		/// </summary>
		public int GetRequiredXPToBeLevel(int currentLevel)
		{
			int totalXP = 0;
			if (currentLevel > 0 && currentLevel <= levelRequiredXP.Length)
			{
				for (int i = 0; i < currentLevel - 1; i++) {
					totalXP += levelRequiredXP[i];
				}
				return totalXP;
			} 
			else
			{
				throw new System.NotSupportedException(string.Format("Unsupported level {0}", currentLevel));
			}
		}

		/// <summary>
		/// Includes the level's own entry, so level 3 with the same table gives 600. Any level
		/// above 15 returns 0 before the range check.
		/// </summary>
		public int GetRequiredXPToReachLevel(int currentLevel)
		{
			int totalXP = 0;
			if (currentLevel > 15) {
				return 0;
			}
			if (currentLevel > 0 && currentLevel <= levelRequiredXP.Length)
			{
				for (int i = 0; i < currentLevel; i++)
				{
					totalXP += levelRequiredXP[i];
				}
				return totalXP;
			}
			else
			{
				throw new System.NotSupportedException(string.Format("Unsupported level {0}", currentLevel));
			}
		}

		/// <summary>
		/// Returns the first level whose cumulative total has not yet been reached. XP beyond the
		/// whole table gives the top level.
		/// </summary>
		public int GetLevelWithXP(int xp)
		{
			// Example with [100, 200, 300]: 250 XP passes 100 but not 300, so it returns 2.
			int totalXP = 0;
			for (int i = 0; i < levelRequiredXP.Length; i++)
			{
				totalXP += levelRequiredXP[i];
				if (xp < totalXP)
				{
					return i + 1;
				}
			}
			return levelRequiredXP.Length;
		}

		public bool CanLevelUp(int currentLevel)
		{
			return currentLevel <= 15;
		}


	}
}
