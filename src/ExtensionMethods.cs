/*
 * Collects small helpers: clearing a Transform's children, converting to parent space, rich-text
 * bold and color wrappers built on ToHex, a TimeSpan label, an input-field emptiness check, and a
 * coroutine that animates an Image's fill.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class ExtensionMethods
{
	public static void DestroyAllChildren ( this Transform parent )
	{
		if (parent.childCount > 0)
		{
			// Destroy is deferred to the end of the frame, so childCount does not shrink while
			// this loop runs and every child is visited.
			for (int i = 0; i < parent.childCount; i++)
			{
				Object.Destroy (parent.GetChild (i).gameObject);
			}
		}
	}

	public static Vector3 InverseTransformPointOnParent ( this Transform transform, Vector3 position )
	{
		// With no parent, the position is returned unchanged.
		var parent = transform.parent;
		if (parent != null)
			position = parent.InverseTransformPoint (position);
		return position;
	}

	//SugarTags
	public static string AddBold ( this string baseText )
	{
		return string.Format ("{1}{0}{2}", baseText, Bold.Start, Bold.End);
	}

	public static string AddColor ( this string baseText, UnityEngine.Color color )
	{
		// For example, Color.red wraps text as "<color=#FF0000>text</color>".
		return string.Format ("{1}{0}{2}", baseText, string.Format(Color.Open, color.ToHex()), Color.Close);
	}

	private static class Bold
	{
		public const string Start = "<b>";
		public const string End = "</b>";
	}

	private static class Color
	{
		public const string Open = "<color={0}>";
		public const string Close = "</color>";
	}

	/// <summary>
	/// Converts an RGB Color to a Hexidecimal valued string
	/// </summary>
	public static string ToHex ( this UnityEngine.Color color )
	{
		// Channels are truncated, not rounded: r 0.5 gives 127, written as 7F. Alpha is dropped.
		return string.Format ("#{0:X2}{1:X2}{2:X2}", (int)(color.r * 255), (int)(color.g * 255), (int)(color.b * 255));
	}

	public static string ToStringLine ( this System.TimeSpan t )
	{
		// Shows only the components below each unit, so 1 day 2 hours gives "1D 2H 0M 0S".
		return string.Format ("{0}D {1}H {2}M {3}S", t.Days, t.Hours, t.Minutes, t.Seconds);
	}



	public static bool IsNotEmptyOrNull ( this InputField inputField )
	{
		return !string.IsNullOrEmpty (inputField.text);
	}



	public static IEnumerator FillUpCoroutine ( this Image image, float targetFillrate, float duration, System.Action OnCoroutineFinished = null )
	{
		float timer = 0;
		float startingFillrate = image.fillAmount;
		do
		{
			// The wait comes before any change, so the fill first moves on the frame after the
			// start. For example, going from 0 to 1 over 2 seconds, it reads 0.5 after about 1
			// second.
			yield return new WaitForEndOfFrame ();
			// Clamping timer to duration makes the last step land exactly on targetFillrate and
			// ends the loop.
			timer = Mathf.Min (duration, timer + Time.deltaTime);
			image.fillAmount = Mathf.Lerp (startingFillrate, targetFillrate, timer / duration);
		} while (timer < duration);
		if (OnCoroutineFinished != null)
			OnCoroutineFinished.Invoke ();
	}
}
