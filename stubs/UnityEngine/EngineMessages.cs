// Stand-in for Unity's message dispatch (stand-in only, internal): finds Awake, Update, OnEnable... by name,
// private, protected or inherited, and calls them; an IEnumerator result runs as a coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class EngineMessages
	{
		internal const string Awake = "Awake";
		internal const string OnEnable = "OnEnable";
		internal const string Start = "Start";
		internal const string Update = "Update";
		internal const string LateUpdate = "LateUpdate";
		internal const string OnGUI = "OnGUI";
		internal const string OnDisable = "OnDisable";
		internal const string OnDestroy = "OnDestroy";
		internal const string OnApplicationPause = "OnApplicationPause";
		internal const string OnApplicationFocus = "OnApplicationFocus";

		private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Cache =
			new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		/// <summary>The most derived instance method of that name taking no argument or one bool.</summary>
		internal static MethodInfo Find(Type type, string message)
		{
			var key = new KeyValuePair<Type, string>(type, message);
			MethodInfo method;
			lock (s_Cache)
			{
				if (s_Cache.TryGetValue(key, out method))
				{
					return method;
				}
			}
			bool takesBool = message == OnApplicationPause || message == OnApplicationFocus;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && method == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name != message || m.IsGenericMethodDefinition)
					{
						continue;
					}
					ParameterInfo[] ps = m.GetParameters();
					if (takesBool ? ps.Length == 1 && ps[0].ParameterType == typeof(bool) : ps.Length == 0)
					{
						method = m;
						break;
					}
				}
			}
			lock (s_Cache)
			{
				s_Cache[key] = method;
			}
			return method;
		}

		/// <summary>Calls the message if the target has it; exceptions are logged, as Unity does.</summary>
		internal static void Send(object target, string message, params object[] args)
		{
			MethodInfo method = Find(target.GetType(), message);
			if (method == null)
			{
				return;
			}
			object result;
			try
			{
				result = method.Invoke(target, args.Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return;
			}
			var routine = result as IEnumerator;
			var behaviour = target as MonoBehaviour;
			if (routine != null && behaviour != null)
			{
				behaviour.StartCoroutine(routine);
			}
		}
	}
}
