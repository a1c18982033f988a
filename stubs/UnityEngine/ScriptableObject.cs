// Stand-in for UnityEngine.ScriptableObject (Unity engine): data asset object; CreateInstance runs Awake and OnEnable.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		internal bool m_Awoken;
		internal bool m_Live;

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		/// <summary>A new instance with its serializable fields filled as Unity's serializer would.</summary>
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			SerializedFieldRules.FillDefaults(so);
			EngineLifecycle.Awaken(so);
			return so;
		}
	}
}
