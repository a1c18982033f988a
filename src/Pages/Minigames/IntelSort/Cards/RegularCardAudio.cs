/*
 * Plays card result sounds: the bad-intel clip as soon as the result becomes Failure, and the
 * symbol-match clip a delay after it becomes Success.
 */
using System;
using Audio;
using UniRx;
using UnityEngine;

namespace Pages.Minigames.IntelSort.Cards
{
    public class RegularCardAudio : MonoBehaviour
    {
        public AudioFileDetails BadIntelAudio;
        public AudioFileDetails SymbolMatchAudio;
        public float SymbolMatchAudioDelay;
        
        void Start()
        {
            RegularCard regularCard = GetComponent<RegularCard>();

            regularCard.Result
                .Where(r => r == CardResult.Failure)
                .Subscribe(_ => AudioMasterSystem.PlayAudioOnce(BadIntelAudio))
                .AddTo(this);

            // SymbolMatchAudioDelay is read as milliseconds, so 250 means a quarter second.
            regularCard.Result
                .Where(r => r == CardResult.Success)
                .Delay(TimeSpan.FromMilliseconds(SymbolMatchAudioDelay))
                .Subscribe(_ => AudioMasterSystem.PlayAudioOnce(SymbolMatchAudio))
                .AddTo(this);
        }
    }
}
