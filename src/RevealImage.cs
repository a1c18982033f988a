using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An image revealed gradually: the reveal progress (0 hidden, 1 fully shown) sets how much of
/// the image is filled in.
/// </summary>
[RequireComponent(typeof(Image))]
public class RevealImage : MonoBehaviour
{
    private Image image;

    private void Awake()
    {
        image = GetComponent<Image>();
        if (image != null)
        {
            image.type = Image.Type.Filled;
        }
    }

    /// <summary>
    /// Progress outside 0..1 is clamped.
    /// </summary>
    public void SetRevealProgress(float progress01)
    {
        if (image == null)
        {
            Awake();
        }
        if (image != null)
        {
            image.fillAmount = Mathf.Clamp01(progress01);
        }
    }
}
