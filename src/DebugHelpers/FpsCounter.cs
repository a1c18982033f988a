/*
 * Caps the frame rate at 45. While debug mode is on, draws a red frame-rate readout near the
 * top-left corner, sampled four times a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DebugHelpers
{
	public class FpsCounter : MonoBehaviour
	{
		private float fps = 0.0f;
		void Awake()
		{
			Application.targetFrameRate = 45;
		}
		
		void Start()
		{            
			StartCoroutine(UpdateFps());
		}

		private IEnumerator UpdateFps()
		{
			while (true)
			{
				// The value comes from a single frame's delta, not an average; for example, a
				// delta of 0.02 s gives 50.
				fps = 1 / Time.deltaTime;
				yield return new WaitForSeconds(0.25f);
			}
		}

		void OnGUI()
		{
            if(DebugMode.DebugModeState)
            {
			    GUIStyle textStyle = new GUIStyle();
			    textStyle.normal.textColor = Color.red;
			    textStyle.fontSize = 32;
			    GUI.Label(new Rect(10, 10, 200, 200), string.Format("fps:{0}", fps.ToString("0.0")), textStyle);
            }
		}
	}
}
