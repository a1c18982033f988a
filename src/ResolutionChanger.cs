/*
 * Shows a debug GUI, only while DebugHelpers.DebugMode.DebugModeState is true, that lists the
 * supported screen modes and steps through them. Awake records the starting mode and its index in
 * Screen.resolutions. The inc and dec buttons move that index with wraparound and apply the chosen
 * mode full screen.
 */
using UnityEngine;



public class ResolutionChanger: MonoBehaviour
{
	Resolution baseResolution;
	/// <summary>
	/// Index into Screen.resolutions; it stays 0 when no listed mode matches the starting one.
	/// </summary>
	int CurrentRes;
	string debugString = string.Empty;
	// Use this for initialization
	void Awake ()
	{
		baseResolution = Screen.currentResolution;
		for (int i = 0; i < Screen.resolutions.Length; i++)
		{
			debugString += string.Format ("\n{0} {1} {2}", Screen.resolutions [i].width, Screen.resolutions [i].height, Screen.resolutions [i].refreshRate);
			// A match needs width, height and refresh rate all equal; a later match overwrites an
			// earlier one.
			if (Screen.resolutions [i].height == baseResolution.height && Screen.resolutions [i].width == baseResolution.width && Screen.resolutions [i].refreshRate == baseResolution.refreshRate)
			{
				CurrentRes = i;
				Debug.Log ("Have current res " + CurrentRes);
			}
		}
		Debug.LogFormat (debugString);
	}

	

	void OnGUI ()
	{
		if (DebugHelpers.DebugMode.DebugModeState)
		{
			// Controls are stacked in rows, each 10% of the screen height and 20% of its width:
			// the label is at row 1, inc at row 2 and dec at row 3. On a 1080-pixel screen each
			// row is 108 pixels.
			float btn_height = Screen.height * 0.1f;

			Rect labelRect = new Rect (0, btn_height, Screen.width * 0.2f, btn_height);
			GUI.Label (labelRect, string.Format ("Resolution:{0} {1} {2}\n {3}", Screen.currentResolution.width, Screen.currentResolution.height, Screen.currentResolution.refreshRate, debugString));
			labelRect.y += btn_height;
			if (GUI.Button (labelRect, "inc res"))
			{
				// With no listed modes, inc reapplies the starting mode.
				if (Screen.resolutions.Length <= 0)
				{
					Screen.SetResolution (baseResolution.width, baseResolution.height, true, baseResolution.refreshRate);
				}
				else
				{
					CurrentRes++;
					// Wraps past the last mode back to the first.
					if (CurrentRes >= Screen.resolutions.Length)
						CurrentRes = 0;
					Screen.SetResolution (Screen.resolutions[CurrentRes].width, Screen.resolutions[CurrentRes].height, true, Screen.resolutions[CurrentRes].refreshRate);

				}
			}


			labelRect.y += btn_height;
			if (GUI.Button (labelRect, "dec res"))
			{
				if (Screen.resolutions.Length <= 0)
				{
					// With no listed modes, dec applies half the starting size, so 1920x1080
					// becomes 960x540.
					Screen.SetResolution (baseResolution.width / 2, baseResolution.height / 2, true, baseResolution.refreshRate);
				}
				else
				{
					CurrentRes--;
					// Wraps below the first mode to the last.
					if(CurrentRes<0)
						CurrentRes = Screen.resolutions.Length - 1;
					Screen.SetResolution (Screen.resolutions[CurrentRes].width, Screen.resolutions[CurrentRes].height, true, Screen.resolutions[CurrentRes].refreshRate);

				}
			}
		}
	}
}
