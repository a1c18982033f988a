/*
 * Player path highlight: mirrors the parent node visual's progress fill and rotation onto the
 * Hover image and shows that image only in some combinations of state and type. Subscriptions are
 * rebuilt on each enable and cleared on disable.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.MapDecoder
{
    public class MapNodeVisualPlayerPath : MonoBehaviour
    {
        private MapNodeVisual _mapNodeVisual;
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

        public Image Hover;

        private void OnEnable()
        {
            _mapNodeVisual = GetComponentInParent<MapNodeVisual>();

            _mapNodeVisual.ProgressRotation.Subscribe(r =>
                Hover.transform.localEulerAngles = new Vector3(0, 0, r)).AddTo(_subscriptions);

            _mapNodeVisual.ProgressFill.Subscribe(f => Hover.fillAmount = f).AddTo(_subscriptions);

            _mapNodeVisual.State
                .CombineLatest(
                    _mapNodeVisual.Type,
                    (state, type) =>
                        type == MapNodeVisualType.Regular && state ==
                        MapNodeVisualState.PlayingAndOnPlayerPath ||
                        type == MapNodeVisualType.Regular && state == MapNodeVisualState.ShowPlayerPath ||
                        type == MapNodeVisualType.Bomb && state == MapNodeVisualState.PlayingAndOnPlayerPath
                )
                .Subscribe(isVisible => { Hover.enabled = isVisible; })
                .AddTo(_subscriptions);
        }

        private void OnDisable()
        {
            _subscriptions.Clear();
        }
    }
}
