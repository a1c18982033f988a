using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types out the text of its Text component letter by letter. Set the text, call Reset, then run
/// RunTypewriter.
/// </summary>
[RequireComponent(typeof(Text))]
public class Typewriter : MonoBehaviour
{
    [Tooltip("Seconds between two letters")]
    public float letterDelay = 0.05f;

    private Text label;
    private string fullText = string.Empty;

    private Text Label
    {
        get
        {
            if (label == null)
            {
                label = GetComponent<Text>();
            }
            return label;
        }
    }

    /// <summary>
    /// Takes the current text as the text to type and hides it.
    /// </summary>
    public void Reset()
    {
        fullText = Label.text ?? string.Empty;
        Label.text = string.Empty;
    }

    /// <summary>
    /// Shows the text one more letter every letterDelay seconds; ends with the whole text shown.
    /// </summary>
    public IEnumerator RunTypewriter()
    {
        for (int shown = 1; shown <= fullText.Length; shown++)
        {
            Label.text = fullText.Substring(0, shown);
            yield return new WaitForSeconds(letterDelay);
        }
        Label.text = fullText;
    }
}
