/*
 * Drives a shader fade on a RawImage for the streak fire and switches a particle system's emission
 * along with it. While fireActive is set, Update lowers effectFade quickly to effectEnabledMin,
 * then slowly toward 0. When fire is off, Update raises effectFade back to 1 and then disables the
 * image. Each change marks the material dirty, and the UI then calls GetModifiedMaterial. That
 * method copies the base material into a private instance and writes effectFade to _EffectFade.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.IntelSort.Effects
{
    [RequireComponent(typeof(RawImage))]
    public class StreakEffect : MonoBehaviour, IMaterialModifier
    {
        [Range(0, 1)]
        public float effectEnabledMax;

        [Range(0, 1)]
        public float effectEnabledMin = 0.46f;
        public float fadeInSpeed = 0.5f;
        public float fadeOutSpeed = 0.2f;
        public float streakGrowSpeed = 10;

        public bool fireActive;

        public ParticleSystem fireParticles;

        /// <summary>
        /// A value of 1 is fully faded, so the image stays hidden until fire first starts.
        /// </summary>
        private float effectFade = 1;
        private RawImage rawImage;
        private Material modifiedMaterial;
        private int effectFadeId;
        private bool fireWasActive;

        private void Awake()
        {
            rawImage = GetComponent<RawImage>();
            // The property ID is looked up once here and reused by every GetModifiedMaterial call.
            effectFadeId = Shader.PropertyToID("_EffectFade");
        }

        private void OnDestroy()
        {
            // The copy is made at runtime, so nothing else frees it.
            Destroy(modifiedMaterial);
        }

        private void Update()
        {
            if (fireActive)
            {
                // Fast phase: with fadeInSpeed 0.5 the fade drops 2 per second, so going from 1 to
                // 0.46 takes about 0.27 s.
                if (effectFade > effectEnabledMin)
                {
                    rawImage.enabled = true;
                    effectFade -= Time.deltaTime / fadeInSpeed;
                    rawImage.SetMaterialDirty();
                }
                else
                {
                    // Slow phase: MoveTowards stops exactly at 0. With streakGrowSpeed 10 it drops
                    // 0.1 per second, about 4.6 s from 0.46 to 0.
                    effectFade = Mathf.MoveTowards(effectFade, 0, Time.deltaTime / streakGrowSpeed);
                    rawImage.SetMaterialDirty();
                }
            }
            else if (effectFade < 1)
            {
                // With fadeOutSpeed 0.2 the fade rises 5 per second and can end slightly above 1.
                // The image is disabled on the following frame, once effectFade is no longer below
                // 1.
                effectFade += Time.deltaTime / fadeOutSpeed;
                rawImage.SetMaterialDirty();
            }
            else
            {
                rawImage.enabled = false;
            }

            // Emission is only written when fireActive flips, not every frame.
            if (fireActive != fireWasActive)
            {
                var emission = fireParticles.emission;
                emission.enabled = fireActive;
            }
            fireWasActive = fireActive;
        }

        public Material GetModifiedMaterial(Material baseMaterial)
        {
            // While the image is disabled the base material passes through unchanged and no copy
            // is created.
            if (!rawImage.enabled)
            {
                return baseMaterial;
            }

            if (modifiedMaterial == null)
            {
                // The copy is created once and reused afterwards; OnDestroy frees it.
                modifiedMaterial = new Material(baseMaterial);
            }

            // Properties and keywords are recopied on every call, so later edits to the base
            // material carry over before the fade value is written on top.
            modifiedMaterial.CopyPropertiesFromMaterial(baseMaterial);
            modifiedMaterial.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector;
            modifiedMaterial.shaderKeywords = baseMaterial.shaderKeywords;
            modifiedMaterial.SetFloat(effectFadeId, effectFade);

            return modifiedMaterial;
        }
    }
}
