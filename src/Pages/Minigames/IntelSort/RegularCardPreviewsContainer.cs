/*
 * Creates one preview from the prefab per call, parents it here with worldPositionStays false so
 * it keeps its local layout, sets the card type's image, and returns it.
 */
using Pages.Minigames.IntelSort.Cards;
using UnityEngine;

namespace Pages.Minigames.IntelSort
{
    public class RegularCardPreviewsContainer : MonoBehaviour
    {
        public RegularCardPreview RegularCardPreviewPrefab;

        public RegularCardPreview Add(RegularCardType cardType)
        {
            var preview = Instantiate(RegularCardPreviewPrefab);
            preview.transform.SetParent(transform, false);
            preview.SetImage(cardType.Image);
            return preview;
        }
    }
}
