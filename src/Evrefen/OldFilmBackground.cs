/*
 * Manages a photo slideshow on a RawImage. SwapToNewPhotoCollection resets the index and timer and
 * shows the first photo. Update advances the timer, wraps the index, and reapplies a random
 * flicker colour and offset every frame.
 */
namespace Evrefen
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Shows a collection of photos one after another, with an old-film look: a sepia tint, a
    /// brightness flicker and a slight frame jitter. Runs in unscaled time.
    /// </summary>
    [RequireComponent(typeof(RawImage))]
    public class OldFilmBackground : MonoBehaviour
    {
        [Tooltip("Seconds each photo stays on screen")]
        public float photoDuration = 4f;

        [Range(0f, 1f)]
        public float flickerStrength = 0.15f;

        [Tooltip("Largest frame offset, as a fraction of the photo")]
        public float jitterAmount = 0.004f;

        public Color tint = new Color(0.92f, 0.85f, 0.72f, 1f);

        private RawImage _image;
        private TextureSet _photos;
        private int _photoIndex;
        private float _photoTime;

        /// <summary>
        /// Fetched on first use, so a collection can be set before this component has run Update.
        /// </summary>
        private RawImage PhotoImage
        {
            get
            {
                if (_image == null)
                {
                    _image = GetComponent<RawImage>();
                }
                return _image;
            }
        }

        /// <summary>
        /// Starts showing the collection from its first photo. Null or an empty collection hides
        /// the background.
        /// </summary>
        public void SwapToNewPhotoCollection(TextureSet photos)
        {
            _photos = photos;
            _photoIndex = 0;
            _photoTime = 0f;
            ShowCurrentPhoto();
        }

        private void Update()
        {
            if (!HasPhotos())
            {
                return;
            }

            _photoTime += Time.unscaledDeltaTime;
            // The timer resets to zero rather than subtracting, so overshoot is dropped. A
            // photoDuration of zero or less changes the photo every frame. The modulo wraps, e.g.
            // with 3 photos index 2 goes to 0.
            if (_photoTime >= photoDuration)
            {
                _photoTime = 0f;
                _photoIndex = (_photoIndex + 1) % _photos.photos.Length;
                ShowCurrentPhoto();
            }

            // With flickerStrength 0.15, brightness falls between 0.85 and 1. It always scales the
            // tint, not the previous frame's colour, and keeps the tint's alpha.
            float brightness = 1f - Random.Range(0f, flickerStrength);
            PhotoImage.color = new Color(tint.r * brightness, tint.g * brightness, tint.b * brightness, tint.a);
            // Each axis shifts by up to ±jitterAmount while the size stays 1, e.g. at most 0.4% of
            // the photo for 0.004.
            PhotoImage.uvRect = new Rect(Random.Range(-jitterAmount, jitterAmount), Random.Range(-jitterAmount, jitterAmount), 1f, 1f);
        }

        private bool HasPhotos()
        {
            return _photos != null && _photos.photos != null && _photos.photos.Length > 0;
        }

        private void ShowCurrentPhoto()
        {
            if (!HasPhotos())
            {
                PhotoImage.texture = null;
                PhotoImage.enabled = false;
                return;
            }

            PhotoImage.texture = _photos.photos[_photoIndex];
            PhotoImage.color = tint;
            PhotoImage.enabled = true;
        }
    }
}
