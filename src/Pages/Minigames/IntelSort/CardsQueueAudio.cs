/*
 * Plays a shuffle sound each time the queue's front card changes, including once for the current
 * front when the subscription is made.
 */
using System;
using Audio;
using Pages.Minigames.IntelSort.Cards;
using UniRx;
using UnityEngine;

namespace Pages.Minigames.IntelSort
{
    public class CardsQueueAudio : MonoBehaviour
    {
        public AudioFileDetails[] ShuffleAudio;
        
        void Start()
        {
            CardsQueue queue = GetComponent<CardsQueue>();

            queue.Peek
                .Subscribe(_ => AudioMasterSystem.PlayAudioOnce(ShuffleAudio))
                .AddTo(this);
        }
    }
}
