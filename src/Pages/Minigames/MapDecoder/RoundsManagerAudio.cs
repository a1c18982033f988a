/*
 * Plays NewRoundAudio each time RoundsManager sets a new current round. Skipping the value present
 * at subscribe keeps the initial empty round from playing it.
 */
using System;
using UniRx;
using UnityEngine;

namespace Pages.Minigames.MapDecoder
{
    public class RoundsManagerAudio : MonoBehaviour
    {
        public Audio.AudioFileDetails NewRoundAudio;

        private void Start()
        {
            var roundsManager = GetComponent<RoundsManager>();

            roundsManager.CurrentRound.SkipLatestValueOnSubscribe()
                .Subscribe(_ =>
                {
                    Audio.AudioMasterSystem.PlayAudioOnce(this.NewRoundAudio);
                }).AddTo(this);
        }
    }
}
