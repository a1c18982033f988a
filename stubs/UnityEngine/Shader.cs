// Stand-in for UnityEngine.Shader (Unity engine): shaders by name, property ids, and global shader values (stored; nothing renders).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		private static readonly object s_Lock = new object();
		private static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();
		private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		private static readonly Dictionary<int, object> s_Globals = new Dictionary<int, object>();

		private Shader()
		{
		}

		/// <summary>The shader of that name: every name is known here, and the same name gives the same shader.</summary>
		public static Shader Find(string name)
		{
			lock (s_Lock)
			{
				Shader shader;
				if (!s_Shaders.TryGetValue(name, out shader) || shader == null)
				{
					shader = new Shader();
					shader.name = name;
					s_Shaders[name] = shader;
				}
				return shader;
			}
		}

		/// <summary>A unique id per property name, the same for the whole run.</summary>
		public static int PropertyToID(string name)
		{
			lock (s_Lock)
			{
				int id;
				if (!s_PropertyIds.TryGetValue(name, out id))
				{
					id = s_PropertyIds.Count + 1;
					s_PropertyIds[name] = id;
				}
				return id;
			}
		}

		public static void SetGlobalVector(int nameID, Vector4 value) { SetGlobal(nameID, value); }
		public static Vector4 GetGlobalVector(string name) { return GetGlobal(PropertyToID(name), Vector4.zero); }

		public static void SetGlobalTexture(int nameID, Texture value) { SetGlobal(nameID, value); }

		private static void SetGlobal(int nameID, object value)
		{
			lock (s_Lock)
			{
				s_Globals[nameID] = value;
			}
		}

		private static T GetGlobal<T>(int nameID, T defaultValue)
		{
			lock (s_Lock)
			{
				object value;
				return s_Globals.TryGetValue(nameID, out value) && value is T ? (T)value : defaultValue;
			}
		}
	}
}
