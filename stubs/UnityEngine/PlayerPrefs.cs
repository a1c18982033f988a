// Stand-in for UnityEngine.PlayerPrefs (Unity engine): typed key/value prefs kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Each key holds one int, float or string (setting another type replaces it). The file is read on
	/// first use and after the data folder changes, and written on every Set, Delete and Save.
	/// </summary>
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.json";

		private static readonly object s_Lock = new object();
		private static Dictionary<string, object> s_Values;

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

		public static int GetInt(string key, int defaultValue)
		{
			object value = Get(key);
			return value is int ? (int)value : defaultValue;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static string GetString(string key, string defaultValue)
		{
			object value = Get(key);
			return value is string ? (string)value : defaultValue;
		}

		public static void DeleteAll()
		{
			lock (s_Lock)
			{
				Values.Clear();
				Write();
			}
		}

		public static void Save()
		{
			lock (s_Lock)
			{
				Write();
			}
		}

		/// <summary>Called by Application.SetPersistentDataPath: the next access reads the new folder's file.</summary>
		internal static void DataPathChanged()
		{
			lock (s_Lock)
			{
				s_Values = null;
			}
		}

		private static void Set(string key, object value)
		{
			lock (s_Lock)
			{
				Values[key] = value;
				Write();
			}
		}

		private static object Get(string key)
		{
			lock (s_Lock)
			{
				object value;
				return Values.TryGetValue(key, out value) ? value : null;
			}
		}

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

		private static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = Read();
				}
				return s_Values;
			}
		}

		/// <summary>File layout: { "key": { "int": 1 } }, { "key": { "float": 0.5 } } or { "key": { "string": "x" } }.</summary>
		private static Dictionary<string, object> Read()
		{
			var values = new Dictionary<string, object>();
			string path = FilePath;
			if (!File.Exists(path))
			{
				return values;
			}
			try
			{
				JObject root = JObject.Parse(File.ReadAllText(path));
				foreach (JProperty entry in root.Properties())
				{
					var typed = entry.Value as JObject;
					if (typed == null)
					{
						continue;
					}
					JToken token;
					if (typed.TryGetValue("int", out token))
					{
						values[entry.Name] = token.Value<int>();
					}
					else if (typed.TryGetValue("float", out token))
					{
						values[entry.Name] = token.Value<float>();
					}
					else if (typed.TryGetValue("string", out token))
					{
						values[entry.Name] = token.Value<string>() ?? string.Empty;
					}
				}
			}
			catch (JsonException exception)
			{
				Debug.LogWarning("PlayerPrefs: unreadable " + path + ", starting empty (" + exception.Message + ")");
			}
			return values;
		}

		private static void Write()
		{
			var root = new JObject();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				root[pair.Key] = new JObject(new JProperty(type, JToken.FromObject(pair.Value)));
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			string path = FilePath;
			string temp = path + ".tmp";
			File.WriteAllText(temp, root.ToString(Formatting.Indented));
			if (File.Exists(path))
			{
				File.Delete(path);
			}
			File.Move(temp, path);
		}
	}
}
