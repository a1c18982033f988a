/*
 * Shows TimeManager's time left as minutes and seconds, each floored and padded to two digits, so
 * 125.7 s reads 02:05.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.MapDecoder.UI
{
    [RequireComponent(typeof(Text))]
    public class TimeLeftText : MonoBehaviour
    {
        private Text _text;

        public TimeManager TimeManager;

        private void Start()
        {
            _text = GetComponent<Text>();

            TimeManager.TimeLeft.Select(GetTimeLeftText).Subscribe(t =>
            {
                _text.text = t;
            })
            .AddTo(this);
        }

        private static string GetTimeLeftText(float timeLeft)
        {
            int minutes = Mathf.FloorToInt(timeLeft / 60f);
            // The modulo keeps only the seconds within the current minute.
            int seconds = Mathf.FloorToInt(timeLeft % 60f);
            return minutes.ToString("00") + ":" + seconds.ToString("00");
        }
    }
}
