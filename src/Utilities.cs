/*
 * Gathers unrelated static helpers: number and time formatting, saving player details, a simple
 * email-format check, coroutines that wait and then run an action, and a formatter that splits a
 * 13-character code into three groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public static class Utilities
{

	public static void IsNotNull ( UnityEngine.Object value, string message )
	{
	}
	public static void IsNotNull ( UnityEngine.Object value )
	{
	}



	/// <summary>
	/// Creates a custom string with comas(,) every 1000 starting from the end
	/// </summary>
	/// <returns>The with comas.</returns>
	/// <param name="value">Value.</param>
	public static string ToStringWithComas ( float value )
	{
		// N0 rounds to a whole number and uses the current culture's group separator; for example,
		// 1234567.8 gives "1,234,568" in an English culture.
		return string.Format ("{0:N0}", value);
	}

	public static string TimeToLargestUnit ( this TimeSpan timeSpan )
	{
		double days = timeSpan.TotalDays;
		double hours = timeSpan.TotalHours;
		double minutes = timeSpan.TotalMinutes;
		double seconds = timeSpan.TotalSeconds;

		// Totals are used and N0 rounds, so 36 hours gives "2 DAYS" and 90 minutes gives "2
		// HOURS".
		if (days >= 1)
			return string.Format ("{0:N0} DAYS", days);
		else
		if (hours >= 1)
			return string.Format ("{0:N0} HOURS", hours);
		else
		if (minutes >= 1)
			return string.Format ("{0:N0} MINUTES", minutes);
		else
			return string.Format ("{0:N0} SECONDS", seconds);



	}



	public static void SavePlayerDetails ( string name, string email )
	{
		// Stored in plain PlayerPrefs, unlike the stats, which go through ObscuredPrefs.
		PlayerPrefs.SetString ("name", name);
		PlayerPrefs.SetString ("email", email);

	}

	public static bool VerifyEmailAddress ( string address )
	{
		if (address.Length == 0)
			return false;

		int atpos = address.IndexOf ("@");
		// The @ must be neither first nor last, so "@b.c" and "a@" fail here.
		if (atpos < 1 || (address.EndsWith ("@")))
			return false;

		if (HasInvalidEmailCharacters (address))
			return false;

		int periodpos = address.IndexOf (".", atpos);
		if (periodpos > atpos + 1 && !address.EndsWith ("."))
			return true;

		return false;

	}



	public static bool HasInvalidEmailCharacters ( string address )
	{
		string chars = "%!#$%^&*()?/><,:;'\\|}]{[~`+=\"";
		char[] charArray = chars.ToCharArray ();
		int pos = address.IndexOfAny (charArray);
		if (pos == -1)
			//doesn't have invalid characters, just return successfully.
			return false;

		return true;
	}


	public static IEnumerator WaitAndDoAction ( float timeToWait, Action action )
	{
		// A realtime wait, so it ignores Time.timeScale, unlike
		// WaitAndBlockCanvasForSecondsAndDoAction.
		yield return new WaitForSecondsRealtime (timeToWait);
		action.Invoke ();
	}



	public static string StringToCode ( string code )
	{
		if (code.Length != 13)
		{
			Debug.Log ("Code does not have proper size");
		}
		// The length check only logs; a 13-character input ABCDEFGHIJKLM becomes ABCD-EFGHI-JKLM.
		return string.Format ("{0}-{1}-{2}", code.Substring(0, 4),code.Substring(4, 5),code.Substring(9,4));
	}

	public static IEnumerator WaitAndBlockCanvasForSecondsAndDoAction ( float timeToWait, Action action )
	{
		PopUp.PleaseWait.Show (string.Empty);
		// Scaled time, so while Time.timeScale is 0 the pop-up stays up and the action waits.
		yield return new WaitForSeconds (timeToWait);
		PopUp.PleaseWait.Hide ();
		action.Invoke ();
	}



	/// <summary>
	/// One shared instance that coroutines can yield repeatedly instead of allocating a new wait
	/// each time.
	/// </summary>
	public static WaitForSeconds WaitForSecond = new WaitForSeconds (1f);
}
