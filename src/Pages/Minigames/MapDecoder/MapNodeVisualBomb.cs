/*
 * Bomb overlay for a node visual that drives its Animator from the parent's State and Type. It
 * triggers Explode when a bomb tile is revealed while the player path is shown, and holds
 * IsShowing true only while a bomb tile is in ShowingMap. The sound methods play their clips once
 * through AudioMasterSystem. Subscriptions are rebuilt on each enable and disposed on disable.
 */
using Audio;
using UniRx;
using UnityEngine;

namespace Pages.Minigames.MapDecoder
{
    public class MapNodeVisualBomb : MonoBehaviour
    {
        public AudioFileDetails ExplodeAudio;
        public AudioFileDetails DrawCrossAudio;

        private MapNodeVisual _mapNodeVisual;
        private Animator _animator;
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

        public void PlayExplodeSound()
        {
            AudioMasterSystem.PlayAudioOnce(ExplodeAudio);
        }

        public void PlayDrawCrossSound()
        {
            AudioMasterSystem.PlayAudioOnce(DrawCrossAudio);
        }

        private void OnEnable()
        {
            // Subscriptions are added on every enable and are disposed on disable.
            _mapNodeVisual = GetComponentInParent<MapNodeVisual>();
            _animator = GetComponent<Animator>();

            // CombineLatest emits once both properties have a value, which ReactiveProperty
            // supplies on subscribe, so this runs immediately on enable and re-triggers Explode if
            // re-enabled while still showing the player path.
            _mapNodeVisual.State
                .CombineLatest(
                    _mapNodeVisual.Type,
                    (state, type) =>
                        state == MapNodeVisualState.ShowPlayerPath && type == MapNodeVisualType.Bomb
                )
                .Subscribe(
                    shouldExplode =>
                    {
                        if (shouldExplode)
                        {
                            // Moving the parent tile to the last sibling draws it above
                            // neighboring tiles while the explosion plays.
                            transform.parent.SetAsLastSibling();
                            _animator.SetTrigger("Explode");
                        }
                    }
                ).AddTo(_subscriptions);

            _mapNodeVisual.State
                .CombineLatest(
                    _mapNodeVisual.Type,
                    (state, type) =>
                        state == MapNodeVisualState.PrepareMap && type == MapNodeVisualType.Bomb
                )
                .Subscribe(isShowing => { _animator.SetBool("IsShowing", false); }).AddTo(_subscriptions);

            _mapNodeVisual.State
                .CombineLatest(
                    _mapNodeVisual.Type,
                    (state, type) =>
                        state == MapNodeVisualState.ShowingMap && type == MapNodeVisualType.Bomb
                )
                .Subscribe(isShowing => { _animator.SetBool("IsShowing", isShowing); }).AddTo(_subscriptions);
        }

        private void OnDisable()
        {
            // Clear disposes the current subscriptions but keeps the CompositeDisposable usable
            // for the next OnEnable.
            _subscriptions.Clear();
        }
    }
}
