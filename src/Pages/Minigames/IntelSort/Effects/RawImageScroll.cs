/*
 * Scrolls a RawImage's texture vertically. Each frame it shifts the UV rect's y by
 * deltaTime/movementDuration and wraps at 1, so one full scroll takes movementDuration seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.IntelSort.Effects
{
    [RequireComponent(typeof(RawImage))]
    public class RawImageScroll : MonoBehaviour
    {
        public float movementDuration = 3;

        private RawImage rawImage;
        private Rect uvRect;

        private void Awake()
        {
            rawImage = GetComponent<RawImage>();
        }

        // Update is called once per frame
        void Update()
        {
            if (Application.isPlaying)
            {
                uvRect = rawImage.uvRect;
                // The rect is read back each frame, so width, height and x keep any values set
                // elsewhere and only y advances.
                uvRect.y = (uvRect.y + Time.deltaTime / movementDuration) % 1;
                rawImage.uvRect = uvRect;
            }
        }
    }
}
