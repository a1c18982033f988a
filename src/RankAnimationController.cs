using UnityEngine;

/// <summary>
/// Holds the rank-up celebration animation. Its Animator stays off until the rank-up page turns
/// it on, so the animation starts only once the page has settled.
/// </summary>
[RequireComponent(typeof(Animator))]
public class RankAnimationController : MonoBehaviour
{
    private void Awake()
    {
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.enabled = false;
        }
    }
}
