/*
 * Flashes an Image to damagedColor and fades it back over damagedDuration seconds to the color it
 * had at Awake. The coroutine handle allows one flash at a time, so triggers during a flash are
 * ignored rather than restarting it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.IntelSort.Effects
{
    [RequireComponent(typeof(Image))]
	public class BackgroundOverlay : MonoBehaviour
	{
        public Color damagedColor = new Color(0.8f, 0, 0, 0.8f);
        public float damagedDuration = 0.5f;

        private Image image;
        private Color defaultColor;

        private Coroutine damageRoutine;

        private void Awake()
        {
            image = GetComponent<Image>();
            defaultColor = image.color;
        }

        public void TriggerDamage()
        {
            if (damageRoutine == null)
            {
                damageRoutine = StartCoroutine(DamageRoutine());
            }
        }

        private IEnumerator DamageRoutine()
        {
            float t = 0;
            while (t < 1)
            {
                t += Time.deltaTime / damagedDuration;
                // Color.Lerp clamps t, so overshooting 1 on the last frame is harmless. The
                // assignment after the loop lands on the exact default color.
                image.color = Color.Lerp(damagedColor, defaultColor, t);
                yield return null;
            }

            image.color = defaultColor;
            damageRoutine = null;
        }
	}
}
