/*
 * Plays the bomb card's sounds. An explosion plays once when its result becomes Failure, and a
 * looping tick plays while the card is at the front of the queue with no result. The tick handle
 * is kept so the same effect can be ended when that condition turns false or the card is
 * destroyed.
 */
namespace Pages.Minigames.IntelSort.Cards
{
    using UniRx;
    using UnityEngine;
    using Audio;

    public class BombCardAudio : MonoBehaviour
    {
        public AudioFileDetails ExplosionAudio;
        public AudioFileDetails TickAudio;

        SoundEffect _tickSoundEffect;

        void Start()
        {
            BombCard bombCard = GetComponent<BombCard>();

            bombCard.Result
                .Where(r => r == CardResult.Failure)
                .Subscribe(_ => AudioMasterSystem.PlayAudioOnce(ExplosionAudio))
                .AddTo(this);

            // Combining queue position and result starts the tick when the card reaches the front
            // and stops it as soon as it leaves or gets any result.
            bombCard.QueuePosition.CombineLatest(bombCard.Result, (queuePos, result) => queuePos == 0 && result == CardResult.None).Subscribe(shouldPlayTick =>
            {
                // The null checks make repeated true or false values harmless, so at most one tick
                // effect is alive.
                if(!shouldPlayTick && _tickSoundEffect != null)
                {
                    AudioMasterSystem.EndPlayAudio(_tickSoundEffect);
                    _tickSoundEffect = null;
                }
                else if(shouldPlayTick && _tickSoundEffect == null)
                {
                   _tickSoundEffect = AudioMasterSystem.BeginPlayAudio(TickAudio);
                }

            }).AddTo(this);
        }

        void OnDestroy()
        {
            // Ends the tick if the card is destroyed while it still plays.
            if(_tickSoundEffect != null)
            {
                AudioMasterSystem.EndPlayAudio(_tickSoundEffect);
                _tickSoundEffect = null;
            }
        }
    }
}
