/*
 * Copies this component's effect parameters into the shared ImageEffect_MapExplosion singleton on
 * each frame. This only happens while the effect is enabled and the Map Decoder game is Playing.
 * In any other state, the effect's base parameters are restored instead. Explode fires the
 * Explosion trigger and enables the effect. OnExplodeEnd disables it, which stops both copying and
 * restoring.
 */
using UnityEngine;

namespace Pages.Minigames.MapDecoder.Effects
{
	public class MapExplosionEffectController : MonoBehaviour
	{
		public bool isEffectEnabled;

		private Animator _animator;

		public float intensity = 0.7f;
		public float threshold = 0.75f;
		public float blurWidth = 1.0f;
		[Range(0, 1)] public float saturation = 1.0f;
		[Range(0, 1)] public float overlayStrength = 0.0f;
		public float overlaySpeed = 1.0f;
		public Vector2 shake;

		// Use this for initialization
		void Start()
		{
			_animator = GetComponent<Animator>();
			// One Update runs at once, so the effect's parameters are set before the first frame.
			// Explode needs an Animator on this GameObject.
			Update();
		}

		// Update is called once per frame
		void Update()
		{
			if (Singleton<ImageEffect_MapExplosion>.Instance.enabled)
			{
				if (MapDecoderMinigame.CurrentMinigameState == MinigameState.Playing)
				{
					Singleton<ImageEffect_MapExplosion>.Instance.intensity = intensity;
					Singleton<ImageEffect_MapExplosion>.Instance.threshold = threshold;
					Singleton<ImageEffect_MapExplosion>.Instance.blurWidth = blurWidth;
					Singleton<ImageEffect_MapExplosion>.Instance.saturation = saturation;
					Singleton<ImageEffect_MapExplosion>.Instance.overlayStrength = overlayStrength;
					Singleton<ImageEffect_MapExplosion>.Instance.overlaySpeed = overlaySpeed;
					Singleton<ImageEffect_MapExplosion>.Instance.shake = shake;
				}
				else
				{
					Singleton<ImageEffect_MapExplosion>.Instance.RestoreBaseParameters();
				}
			}
		}

		public void Explode()
		{
			_animator.SetTrigger("Explosion");
			Singleton<ImageEffect_MapExplosion>.Instance.enabled = true;
		}

		public void OnExplodeEnd()
		{
			Singleton<ImageEffect_MapExplosion>.Instance.enabled = false;
		}
	}
}
