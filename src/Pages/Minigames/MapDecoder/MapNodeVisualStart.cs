/*
 * Sets the start tile's Animator flag IsShowing to true in any state other than PrepareMap and
 * ShowingMap, and false for other tile types. Subscriptions are rebuilt on each enable and cleared
 * on disable.
 */
using UniRx;
using UnityEngine;

namespace Pages.Minigames.MapDecoder
{
    public class MapNodeVisualStart : MonoBehaviour
    {
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

        private void OnEnable()
        {
            var mapNodeVisual = GetComponentInParent<MapNodeVisual>();
            var animator = GetComponent<Animator>();

            mapNodeVisual.State
                .CombineLatest(
                    mapNodeVisual.Type,
                    (state, type) =>
                        state != MapNodeVisualState.ShowingMap &&
                        state != MapNodeVisualState.PrepareMap &&
                        type == MapNodeVisualType.Start
                )
                .Subscribe(isShowing => { animator.SetBool("IsShowing", isShowing); }).AddTo(_subscriptions);
        }

        private void OnDisable()
        {
            _subscriptions.Clear();
        }
    }
}
