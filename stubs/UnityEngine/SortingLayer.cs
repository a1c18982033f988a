// Stand-in for UnityEngine.SortingLayer (Unity engine): sorting layer names and ids; "Default" is id 0, other names get an id on first use.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The project's layer list is not available, so a name becomes a layer the first time it is
	/// used; its layer value (draw order) is the order of first use, "Default" first.
	/// </summary>
	public struct SortingLayer
	{
		private static readonly object s_Lock = new object();
		private static readonly List<string> s_Names = new List<string> { "Default" };
		private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int> { { "Default", 0 } };

		public static int NameToID(string name)
		{
			if (name == null)
			{
				return 0;
			}
			lock (s_Lock)
			{
				int id;
				if (!s_Ids.TryGetValue(name, out id))
				{
					id = s_Names.Count;
					s_Names.Add(name);
					s_Ids[name] = id;
				}
				return id;
			}
		}

		/// <summary>The name of a layer id, or "" for an id no layer has.</summary>
		public static string IDToName(int id)
		{
			lock (s_Lock)
			{
				return id >= 0 && id < s_Names.Count ? s_Names[id] : string.Empty;
			}
		}
	}
}
