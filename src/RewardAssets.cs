/*
 * Holds reward sprites and picks a difficulty-unlock sprite by matching the minigame's runtime
 * type to one of three arrays, then indexing that array by difficulty.
 */
using Pages.Minigames;
using Pages.Minigames.Codebreaker;
using Pages.Minigames.IntelSort;
using Pages.Minigames.MapDecoder;
using System;
using UnityEngine;


[CreateAssetMenu (fileName = "RewardAssets", menuName = "Code Strike/Reward Assets")]
public class RewardAssets : ScriptableObject
{
	public Sprite doubleXP;
	public Sprite intelPointBonus;

	public Sprite[] difficultyIntelSort;
	public Sprite[] difficultyMapDecoder;
	public Sprite[] difficultyCodebreaker;


	public Sprite GetDifficultyUnlock ( Minigame minigame, MinigameDifficulty difficulty )
	{
		var sprites = GetDifficultyList (minigame);
		// The enum value minus one is clamped to 0..2, so values 1, 2 and 3 map to indices 0, 1
		// and 2, and anything outside is held at an end. Each array needs at least three sprites.
		var spriteIndex = Mathf.Clamp ((int)difficulty - 1, 0, 2);
		return sprites [spriteIndex];

	}

	Sprite[] GetDifficultyList( Minigame minigame )
	{
		if (minigame is CodebreakerMinigame)
			return difficultyCodebreaker;
		if (minigame is IntelSortMinigame)
			return difficultyIntelSort;
		if (minigame is MapDecoderMinigame)
			return difficultyMapDecoder;
		// Any other minigame type throws.
		throw new NotSupportedException ();
	}


}
