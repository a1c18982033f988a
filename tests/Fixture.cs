using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Tests
{
	/// <summary>Starts the host afresh for a test, with its own empty data folder.</summary>
	public static class Fixture
	{
		public static string StartHost(string scene = Example.Scenes.First)
		{
			string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Relaunch(dataPath, scene);
			return dataPath;
		}

		/// <summary>
		/// Starts the host on a data folder as a new launch of the game would: the engine starts
		/// afresh and the statistics the game keeps in memory are read from the saved data again.
		/// </summary>
		public static void Relaunch(string dataPath, string scene = Example.Scenes.First)
		{
			EngineLoop.Reset();
			typeof(StatGathering.StatGatherScript).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
			Example.Program.Start(dataPath, scene);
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
