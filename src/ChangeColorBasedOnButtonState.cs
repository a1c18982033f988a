/*
 * Tints the graphic on this GameObject with one of two colors depending on whether a given Button
 * is interactable; the extension pushes one button's state to a whole array of these components.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeColorBasedOnButtonState : MonoBehaviour {

    private MaskableGraphic _parent;

    public Color OnInteractable = Color.white;
    public Color OnDisabled = Color.white;

    void Awake()
    {
        if (_parent == null)
        {
            _parent = GetComponent<MaskableGraphic>();
        }
    }

    public void OnButtonStateChanged(Button button)
    {
        // The graphic is also looked up here, so a call that arrives before Awake still finds it.
        if (_parent == null)
        {
            _parent = GetComponent<MaskableGraphic>();
        }
        _parent.color = button.interactable ? OnInteractable : OnDisabled;
    }
}

public static class ChangeColorBasedOnButtonStateExtension
{
    public static void OnButtonStateChanged(this ChangeColorBasedOnButtonState[] elements, Button button)
    {
        if(elements.Length > 0)
        {
            for (int id = 0; id < elements.Length; id++)
            {
                elements[id].OnButtonStateChanged(button);
            }
        }
    }
}
