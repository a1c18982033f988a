/*
 * Shows round progress as current/total, where current is the round number plus one, capped at
 * RoundsAmount, so round 2 of 3 reads 3/3. The initial null round only logs a message.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.MapDecoder.UI
{
    [RequireComponent(typeof(Text))]
    public class RoundsText : MonoBehaviour
    {
        private Text _text;

        public RoundsManager RoundsManager; 

        private void Start()
        {
            _text = GetComponent<Text>();

            RoundsManager.CurrentRound.Subscribe(currentRound =>
            {
				if(currentRound == null || RoundsManager == null)
				{
					UnityEngine.Debug.Log("null we have here");
					return;
				}

                _text.text = Mathf.Min(currentRound.Number + 1, RoundsManager.DifficultyLevel.RoundsAmount) +
                    "/" + RoundsManager.DifficultyLevel.RoundsAmount;
            }).AddTo(this);
        }
    }
}
