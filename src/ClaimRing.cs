using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The radial ring on the claim page that shows the player's progress through the ranks.
/// </summary>
public class ClaimRing : MonoBehaviour
{
    public Image ring;

    /// <summary>
    /// Fills the ring to the given fraction, clamped to 0..1.
    /// </summary>
    public void SetFillAmount(float amount01)
    {
        ring.fillAmount = Mathf.Clamp01(amount01);
    }
}
