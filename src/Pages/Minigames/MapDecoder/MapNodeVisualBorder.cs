/*
 * Shows the tile border image for every visual type except None, that is, hides it on non-walkable
 * tiles.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.MapDecoder
{
    public class MapNodeVisualBorder : MonoBehaviour
    {
        private void OnEnable()
        {
            var mapNodeVisual = GetComponentInParent<MapNodeVisual>();
            var image = GetComponent<Image>();

            // Tied to the GameObject's lifetime with AddTo(this), not disposed on disable.
            mapNodeVisual.Type
                .Subscribe(type => { image.enabled = type != MapNodeVisualType.None; })
                .AddTo(this);
        }
    }
}
