/*
 * Formats the remaining time as zero-padded minutes and seconds whenever TimeLeft changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Pages.Minigames.IntelSort.UI
{
	[RequireComponent(typeof(Text))]
	public class TimeLeftText : MonoBehaviour
	{
		private Text _text;
		public TimeManager TimeManager;

		private void Start()
		{
			_text = GetComponent<Text>();

			TimeManager.TimeLeft
				.Select(GetTimeLeftText)
				.Subscribe(t => { _text.text = t; })
				.AddTo(this);
		}

		private static string GetTimeLeftText(float timeLeft)
		{
			// Both parts are floored, so 125.7 gives "02:05". "00" only sets a minimum width, so
			// 6000 shows "100:00".
			int minutes = Mathf.FloorToInt(timeLeft / 60);
			int seconds = Mathf.FloorToInt(timeLeft % 60);
			return minutes.ToString("00") + ":" + seconds.ToString("00");
		}
	}
}
