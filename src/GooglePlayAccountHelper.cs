using UnityEngine;

/// <summary>
/// Remembers, across launches, that the player signed out of Google Play on purpose, so the
/// automatic sign-in at start is skipped.
/// </summary>
public static class GooglePlayAccountHelper
{
	private const string EXPLICIT_SIGN_OUT_KEY = "GooglePlayHasExplicitySignedOut";

	public static bool HasExplicitySignedOut
	{
		get
		{
			return PlayerPrefs.GetInt(EXPLICIT_SIGN_OUT_KEY, 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt(EXPLICIT_SIGN_OUT_KEY, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
