/*
 * Holds map shape strings, each edited as a multi-line text box.
 */
using UnityEngine;

namespace Pages.Minigames.MapDecoder
{
	public class DifficultyLevelMapShapes : MonoBehaviour
	{
		[Multiline]
		public string[] MapShapes;
	}
}
