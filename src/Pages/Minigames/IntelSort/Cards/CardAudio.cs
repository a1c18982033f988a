/*
 * Plays the swipe sound each time a card is released from a drag.
 */
namespace Pages.Minigames.IntelSort.Cards
{
    using UniRx;
    using UnityEngine;
    using Audio;

    public class CardAudio : MonoBehaviour
    {
        public AudioFileDetails SwipeAudio;

        void Start()
        {
            Card card = GetComponent<Card>();

            // Skipping the initial value and repeats means only a real change from dragged to not
            // dragged plays the sound.
            card.IsDragged
                .SkipLatestValueOnSubscribe()
                .DistinctUntilChanged()
                .Subscribe(isDragged => {
                    if(isDragged == false)
                    {
                        AudioMasterSystem.PlayAudioOnce(SwipeAudio);
                    }
                }).AddTo(this);
        }
    }
}
