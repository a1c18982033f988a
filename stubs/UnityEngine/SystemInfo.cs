// Stand-in for UnityEngine.SystemInfo (Unity engine): device facts; the unique id is generated once and kept in the data folder.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class SystemInfo
	{
		private const string IdFileName = "DeviceUniqueIdentifier.txt";
		private static readonly object s_Lock = new object();

		/// <summary>A stable id for this install: generated on first use and stored beside PlayerPrefs (not in them).</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				lock (s_Lock)
				{
					string path = Path.Combine(Application.persistentDataPath, IdFileName);
					if (File.Exists(path))
					{
						string stored = File.ReadAllText(path).Trim();
						if (stored.Length > 0)
						{
							return stored;
						}
					}
					string id = Guid.NewGuid().ToString("N");
					Directory.CreateDirectory(Application.persistentDataPath);
					File.WriteAllText(path, id);
					return id;
				}
			}
		}

		public static string deviceModel { get { return "Stand-in device"; } }

		public static string deviceName { get { return Environment.MachineName; } }

		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}
}
