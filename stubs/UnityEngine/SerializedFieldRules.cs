// Stand-in for Unity's serializer rules (stand-in only, internal): which fields Unity serializes, and the defaults it gives
// a new component or ScriptableObject (string "", empty arrays, new lists, new [Serializable] objects and UnityEvents).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class SerializedFieldRules
	{
		private const int MaxDepth = 7;

		private static readonly Assembly s_StubsAssembly = typeof(Object).Assembly;

		/// <summary>Engine classes whose own fields are identity and lifecycle bookkeeping, never copied.</summary>
		internal static bool IsCoreType(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject);
		}

		internal static bool IsStubsType(Type t)
		{
			return t.Assembly == s_StubsAssembly;
		}

		/// <summary>Instance fields of the type and its bases, up to (not including) the engine core classes.</summary>
		internal static IEnumerable<FieldInfo> InstanceFields(Type type)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(object) && !IsCoreType(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(flags))
				{
					yield return f;
				}
			}
		}

		/// <summary>Unity serializes public or [SerializeField] fields that are not static, const, readonly or [NonSerialized].</summary>
		internal static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsLiteral && !f.IsInitOnly && !f.IsNotSerialized
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		internal static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		internal static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.IsArray && t != typeof(string) && !t.ContainsGenericParameters
				&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.IsDefined(typeof(SerializableAttribute), false);
		}

		/// <summary>A new instance through the parameterless constructor (public or not), else without one.</summary>
		internal static object New(Type t)
		{
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : FormatterServices.GetUninitializedObject(t);
		}

		/// <summary>Fills the null serialized fields whose type is not a UnityEngine.Object, as Unity's serializer does.</summary>
		internal static void FillDefaults(object target)
		{
			Fill(target, 0);
		}

		private static void Fill(object target, int depth)
		{
			foreach (FieldInfo f in InstanceFields(target.GetType()))
			{
				if (!IsSerialized(f))
				{
					continue;
				}
				Type type = f.FieldType;
				object value = f.GetValue(target);
				if (value == null)
				{
					value = NewDefault(type, depth);
					if (value == null)
					{
						continue;
					}
					f.SetValue(target, value);
				}
				if (depth < MaxDepth && IsSerializableClass(type) && !typeof(UnityEventBase).IsAssignableFrom(type))
				{
					Fill(value, depth + 1);
				}
			}
		}

		private static object NewDefault(Type type, int depth)
		{
			if (type == typeof(string))
			{
				return string.Empty;
			}
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				return Array.CreateInstance(type.GetElementType(), 0);
			}
			if (IsList(type))
			{
				return Activator.CreateInstance(type);
			}
			if (typeof(UnityEventBase).IsAssignableFrom(type))
			{
				return type.IsAbstract || type.ContainsGenericParameters ? null : New(type);
			}
			if (depth < MaxDepth && IsSerializableClass(type))
			{
				return New(type);
			}
			return null;
		}
	}
}
