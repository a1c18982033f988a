/*
 * Fires the round's entry animation once at Start: the first round snaps into place with
 * SetPosition, and later rounds use SetPositionAnimated.
 */
using UnityEngine;

namespace Pages.Minigames.MapDecoder
{
    public class RoundAnimator : MonoBehaviour
    {
        private Animator _animator;
        private Round _round;

        private void Start()
        {
            _animator = GetComponent<Animator>();
            _round = GetComponent<Round>();

            _animator.SetTrigger(_round.IsFirstEverRound ? "SetPosition" : "SetPositionAnimated");
        }
    }
}
