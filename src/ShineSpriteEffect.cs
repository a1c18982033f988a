using System.Collections;
using UnityEngine;

/// <summary>
/// Sweeps a shine strip once across the icon it sits on, from the left edge to the right, then
/// hides the strip again.
/// </summary>
public class ShineSpriteEffect : MonoBehaviour
{
    public RectTransform shine;
    public float duration = 0.6f;

    /// <summary>
    /// Starts one sweep; yield the returned coroutine to wait for its end.
    /// </summary>
    public Coroutine PlayAnimation()
    {
        return StartCoroutine(ShineAnimation());
    }

    IEnumerator ShineAnimation()
    {
        float width = ((RectTransform)transform).rect.width;
        Vector2 position = shine.anchoredPosition;
        shine.gameObject.SetActive(true);

        float t = 0f;
        while (t < 1f)
        {
            t = duration > 0f ? Mathf.Clamp01(t + Time.deltaTime / duration) : 1f;
            position.x = Mathf.Lerp(-width, width, t);
            shine.anchoredPosition = position;
            yield return null;
        }

        shine.gameObject.SetActive(false);
    }
}
