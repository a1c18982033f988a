// Stand-in for UnityEngine.Application (Unity engine): platform, version, frame-rate setting, URLs, quit and the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Application
	{
		private static string s_PersistentDataPath = Path.Combine(Path.Combine(Path.GetTempPath(), "UnityStandIn"), "PersistentData");
		private static RuntimePlatform s_Platform = DesktopPlatform();

		/// <summary>The platform the game believes it runs on (the desktop player by default).</summary>
		public static RuntimePlatform platform { get { return s_Platform; } }

		public static string version { get { return "1.0"; } }

		public static bool isPlaying { get { return true; } }

		/// <summary>-1 means the platform default, as in Unity. Only stored: frames are stepped by the host.</summary>
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>The folder that PlayerPrefs (and saved files) live in.</summary>
		public static string persistentDataPath { get { return s_PersistentDataPath; } }

		/// <summary>Stand-in only: every URL that OpenURL was asked to open, in order.</summary>
		public static List<string> OpenedUrls { get; } = new List<string>();

		/// <summary>Stand-in only: set once Quit is called; the host ends the run when it sees it.</summary>
		public static bool QuitRequested { get; set; }

		/// <summary>Stand-in only: points persistentDataPath at a folder (created if missing); PlayerPrefs reload from it.</summary>
		public static void SetPersistentDataPath(string path)
		{
			Directory.CreateDirectory(path);
			s_PersistentDataPath = path;
			PlayerPrefs.DataPathChanged();
		}

		public static void OpenURL(string url)
		{
			lock (OpenedUrls)
			{
				OpenedUrls.Add(url);
			}
		}

		public static void Quit()
		{
			QuitRequested = true;
		}

		private static RuntimePlatform DesktopPlatform()
		{
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			{
				return RuntimePlatform.WindowsPlayer;
			}
			if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
			{
				return RuntimePlatform.OSXPlayer;
			}
			return RuntimePlatform.LinuxPlayer;
		}
	}
}
