// Stand-in for UnityEngine.Resources (Unity engine): assets by path from the host's table (Register), else text files
// shipped under the output's Resources/ folder (.json, .txt, .bytes) as TextAssets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly string[] s_TextExtensions = { ".json", ".txt", ".bytes" };

		// Registered assets per path; a path may hold assets of several types, as in Unity.
		private static readonly Dictionary<string, List<Object>> s_Table =
			new Dictionary<string, List<Object>>(StringComparer.OrdinalIgnoreCase);

		// Text files read so far, so that each Load of a path returns the same asset until it is unloaded.
		private static readonly Dictionary<string, TextAsset> s_Files =
			new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);

		/// <summary>Stand-in only: the host's asset table, as a build's asset database. Replaces an asset of the same type.</summary>
		public static void Register(string path, Object asset)
		{
			List<Object> assets;
			if (!s_Table.TryGetValue(path, out assets))
			{
				assets = new List<Object>();
				s_Table[path] = assets;
			}
			assets.RemoveAll(a => ReferenceEquals(a, null) || a.GetType() == asset.GetType());
			assets.Add(asset);
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		/// <summary>The asset at the path assignable to the type, or null.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			List<Object> assets;
			if (s_Table.TryGetValue(path, out assets))
			{
				foreach (Object asset in assets)
				{
					if (asset && systemTypeInstance.IsInstanceOfType(asset))
					{
						return asset;
					}
				}
			}
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				return null;
			}
			TextAsset text;
			if (s_Files.TryGetValue(path, out text))
			{
				return text;
			}
			string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
			foreach (string extension in s_TextExtensions)
			{
				string file = basePath + extension;
				if (File.Exists(file))
				{
					text = new TextAsset(File.ReadAllBytes(file));
					text.name = Path.GetFileName(path);
					s_Files[path] = text;
					return text;
				}
			}
			return null;
		}

		/// <summary>Frees a file-loaded asset (the next Load reads the file again); registered assets stay.</summary>
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, TextAsset> entry in s_Files)
			{
				if (ReferenceEquals(entry.Value, assetToUnload))
				{
					s_Files.Remove(entry.Key);
					return;
				}
			}
		}
	}
}
