/*
 * A UI card preview that caches its Image and RectTransform in Awake and swaps the sprite to show
 * a regular card type.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.IntelSort
{
    [RequireComponent(typeof(Image), typeof(RectTransform))]
    public class RegularCardPreview : MonoBehaviour
    {
        private Image _image;

        public RectTransform RectTransform { get; private set; }

        private void Awake()
        {
            _image = GetComponent<Image>();
            RectTransform = GetComponent<RectTransform>();
        }

        public void SetImage(Sprite sprite)
        {
            _image.sprite = sprite;
        }
    }
}
