using System;
using System.IO;
using UnityEngine;

namespace Tests
{
	/// <summary>Starts the host afresh for a test, with its own empty data folder.</summary>
	public static class Fixture
	{
		public static string StartHost(string scene = Example.Scenes.First)
		{
			EngineLoop.Reset();
			string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Example.Program.Start(dataPath, scene);
			return dataPath;
		}

		/// <summary>Starts the host and plays the splash until the home page shows.</summary>
		public static string StartAtHome()
		{
			string dataPath = StartHost();
			Run("wait 6");
			return dataPath;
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
