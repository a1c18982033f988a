/*
 * Overlay graphic that jumps to a chosen node visual's world position and whose Graphic is enabled
 * only while IsVisible is true.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.MapDecoder
{
    public class MapNodeVisualAttachment : MonoBehaviour
    {
        private Graphic _graphic;

        public ReactiveProperty<MapNodeVisual> MapNodeVisual = new ReactiveProperty<MapNodeVisual>();

        public ReactiveProperty<bool> IsVisible = new ReactiveProperty<bool>();
        
        private void Awake()
        {
            _graphic = GetComponent<Graphic>();          

            MapNodeVisual.Subscribe(mapNodeVisual =>
            {
                if (mapNodeVisual == null)
                {
                    return;
                }
                // The position is copied once per change of MapNodeVisual, so later moves of the
                // target are not followed.
                transform.position = mapNodeVisual.transform.position;
            }).AddTo(this);

            // ReactiveProperty emits its current value on subscribe, so the graphic starts
            // disabled because IsVisible defaults to false.
            IsVisible.Subscribe(UpdateGraphicVisibility).AddTo(this);
        }

        private void UpdateGraphicVisibility(bool isVisible)
        {
            _graphic.enabled = isVisible;
        }
    }
}
