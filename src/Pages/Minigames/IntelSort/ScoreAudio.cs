using System.Collections;
using Audio;
using UniRx;
using UnityEngine;

namespace Pages.Minigames.IntelSort
{
    /// <summary>
    /// Plays a short delayed sound for each gain, and holds a looping drop sound while a backlog of
    /// lost points drains one point per PointDropDelay.
    /// </summary>
    public class ScoreAudio : MonoBehaviour
    {
        public AudioFileDetails PointsUpAudio;
        public AudioFileDetails PointsDropAudio;
        public float PointDropDelay;

        private SoundEffect _pointsDropSoundEffect;
        private int _pointsToDrop;
        private float _lastPointDropTime;
        
        private void Awake()
        {
            var scoreManager = GetComponent<ScoreManager>();

            scoreManager.ScoreChanges
                .Subscribe(scoreChange =>
                {
                    if (scoreChange.Value > 0)
                    {
                        //slight delay before point-up-sound to let cards fly away
                        StartCoroutine(PlayPointUpAudio());
                        
                    }
                    else
                    {
                        // Losses add up so several penalties in a row make one longer drop sound,
                        // e.g. -3 then -2 means 5 ticks.
                        _pointsToDrop += -scoreChange.Value;
                    }
                })
                .AddTo(this);
        }

        private void OnDestroy()
        {
            // A drop sound still looping when the game goes would otherwise play on.
            AudioMasterSystem.EndPlayAudio(_pointsDropSoundEffect);
        }

        IEnumerator PlayPointUpAudio()
        {
            yield return new WaitForSeconds(0.5f);
            AudioMasterSystem.PlayAudioOnce(PointsUpAudio);
        }

        /// <summary>
        /// With a 0.1 delay, a 5-point drop plays for about half a second and then stops when the
        /// backlog reaches zero.
        /// </summary>
        private void Update()
        {
            if (Time.time - _lastPointDropTime > PointDropDelay)
            {
                if (_pointsToDrop > 0)
                {
                    _pointsToDrop--;
                    _lastPointDropTime = Time.time;
                }
            }

            if (_pointsToDrop > 0)
            {
                // Only one looping drop sound plays at a time; it is started once and ended when
                // the backlog is empty or the game is destroyed.
                if (_pointsDropSoundEffect == null)
                {
                    _pointsDropSoundEffect = AudioMasterSystem.BeginPlayAudio(PointsDropAudio);
                }
            }
            else if (_pointsDropSoundEffect != null)
            {
                AudioMasterSystem.EndPlayAudio(_pointsDropSoundEffect);
                _pointsDropSoundEffect = null;
            }
        }
    }
}
