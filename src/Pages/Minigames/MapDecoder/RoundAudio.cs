/*
 * Holds a sound effect for the map-showing phase. While one is held, Update mutes it whenever the
 * minigame is paused and restores full volume otherwise, and OnDisable ends it and drops the
 * reference.
 */
using UnityEngine;
using Audio;

namespace Pages.Minigames.MapDecoder
{
	public class RoundAudio : MonoBehaviour
	{
		[Header("Not played - code responsible for playing is commented.")]
		public AudioFileDetails ShowingMapAudio;

		private SoundEffect _showingMapSoundEffect;

		void OnEnable()
		{
			Round round = GetComponent<Round>();
		}

		void Update()
		{
			if (_showingMapSoundEffect != null)
			{
				_showingMapSoundEffect.AudioSource.volume = MapDecoderMinigame.CurrentMinigameState == MinigameState.Paused ? 0 : 1;
			}
		}

		void OnDisable()
		{
			if (_showingMapSoundEffect != null)
			{
				AudioMasterSystem.EndPlayAudio(_showingMapSoundEffect);
				_showingMapSoundEffect = null;
			}
		}
	}
}
