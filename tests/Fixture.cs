using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Tests
{
	/// <summary>Starts the host afresh for a test, with its own empty data folder.</summary>
	public static class Fixture
	{
		/// <summary>Starts the host for a new player, with services that heard nothing yet.</summary>
		public static string StartHost(string scene = Example.Scenes.First)
		{
			Services.AnalyticsService.Clear();
			Services.BackendServer.Reset();
			Services.PushNotifications.Clear();
			string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Relaunch(dataPath, scene);
			return dataPath;
		}

		/// <summary>
		/// Starts the host on a data folder as a new launch of the game would: the engine starts
		/// afresh, and what the game keeps in memory for a session (statistics, the tips' cursor,
		/// the home page's one-time fade) starts anew.
		/// </summary>
		public static void Relaunch(string dataPath, string scene = Example.Scenes.First)
		{
			EngineLoop.Reset();
			SetStatic(typeof(StatGathering.StatGatherScript), "_instance", null);
			SetStatic(typeof(Pages.Minigames.TutorialMessages.MinigamePreGameTexts), "_instance", null);
			SetStatic(typeof(Pages.InitialPage), "FadeDoneOnce", false);
			Example.Program.Start(dataPath, scene);
		}

		/// <summary>A private field of a game object's component, as the inspector shows it.</summary>
		public static T Private<T>(object target, string field)
		{
			return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		private static void SetStatic(Type type, string field, object value)
		{
			type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
		}

		/// <summary>Starts the host and plays the splash until the home page shows.</summary>
		public static string StartAtHome()
		{
			string dataPath = StartHost();
			Run("wait 6");
			return dataPath;
		}

		/// <summary>The page on top of the stack.</summary>
		public static PagesSystem.PageContent TopPage()
		{
			return PagesSystem.PageStack.Instance.GetComponentsInChildren<PagesSystem.PageContent>(false).LastOrDefault();
		}

		/// <summary>The drag that moves a shown slider to the value.</summary>
		public static string SetSlider(string name, float value)
		{
			var slider = Example.Program.Find(name).GetComponent<UnityEngine.UI.Slider>();
			float width = ((RectTransform)slider.transform).rect.width;
			float dx = ((value - slider.minValue) / (slider.maxValue - slider.minValue) - 0.5f) * width;
			return "drag " + name + " " + dx.ToString(System.Globalization.CultureInfo.InvariantCulture) + " 0";
		}

		/// <summary>Runs host commands, one a line, and returns what the last one printed.</summary>
		public static string Run(params string[] commands)
		{
			string answer = string.Empty;
			foreach (string command in commands)
			{
				answer = Example.Program.Run(command);
			}
			return answer;
		}
	}
}
