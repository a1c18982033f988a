using System;
using System.IO;
using UnityEngine;

namespace Tests
{
	/// <summary>Starts the host afresh for a test, with its own empty data folder.</summary>
	public static class Fixture
	{
		public static string StartHost()
		{
			EngineLoop.Reset();
			string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Example.Program.Start(dataPath);
			return dataPath;
		}
	}
}
