/*
 * Plays a drawing sound while the PlayerPath on the same GameObject is in the Drawing state. The
 * state stream is mapped to a bool. On true, a sound starts only if none is running and the
 * minigame is Playing; on false, the running sound ends. OnDestroy ends any sound still playing.
 */
using Audio;
using UniRx;
using UnityEngine;

namespace Pages.Minigames.MapDecoder
{
    public class PlayerPathAudio : MonoBehaviour
    {
        public AudioFileDetails DrawingAudio;

        private SoundEffect _drawingAudioSoundEffect;

        private void Start()
        {
            var playerPath = GetComponent<PlayerPath>();

            playerPath.State.Select(state => (state == PlayerPathState.Drawing)).Subscribe(isDrawing =>
            {
                if (isDrawing && _drawingAudioSoundEffect == null &&
                    MapDecoderMinigame.CurrentMinigameState == MinigameState.Playing)
                {
                    _drawingAudioSoundEffect = AudioMasterSystem.BeginPlayAudio(DrawingAudio);
                }
                else if (!isDrawing && _drawingAudioSoundEffect != null)
                {
                    AudioMasterSystem.EndPlayAudio(_drawingAudioSoundEffect);
                    _drawingAudioSoundEffect = null;
                }
            }).AddTo(this);
        }

        private void OnDestroy()
        {
            if (_drawingAudioSoundEffect != null)
            {
                AudioMasterSystem.EndPlayAudio(_drawingAudioSoundEffect);
                _drawingAudioSoundEffect = null;
            }
        }
    }
}
