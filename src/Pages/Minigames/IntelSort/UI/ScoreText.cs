/*
 * Mirrors ScoreManager's score into the attached Text on each change; AddTo ends the subscription
 * with this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Pages.Minigames.IntelSort.UI
{
	[RequireComponent(typeof(Text))]
	public class ScoreText : MonoBehaviour
	{
		private Text _text;
		public ScoreManager ScoreManager;

		private void Start()
		{
			_text = GetComponent<Text>();

			ScoreManager.Score
				.Subscribe(score => { _text.text = score.ToString(); })
				.AddTo(this);
		}
	}
}
