/*
 * Shows the streak count, for example "3 streak", in the attached Text each time StreakManager's
 * Streak changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Pages.Minigames.IntelSort.UI
{
	[RequireComponent(typeof(Text))]
	public class StreakText : MonoBehaviour
	{
		private Text _text;
		public StreakManager StreakManager;

		private void Start()
		{
			_text = GetComponent<Text>();

			StreakManager.Streak
				.Subscribe(streak => {
					_text.text = streak + " streak";
				}).AddTo (this);
		}
	}
}
