// Stand-in for Unity's Instantiate (stand-in only, internal): clones a GameObject hierarchy (or a ScriptableObject / other
// asset), copying field values the way Unity's serializer does, then runs Awake and OnEnable on the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using UnityEngine.Events;

namespace UnityEngine
{
	/// <summary>
	/// Copy rule: fields declared by stand-in classes (this assembly) are all copied; fields declared by
	/// game classes only when Unity serializes them (public or [SerializeField]). Values: Object
	/// references into the cloned hierarchy point at the clones, others stay; UnityEvents are fresh (no
	/// listeners); arrays, List&lt;T&gt;, [Serializable] classes and structs are deep-copied; anything
	/// else (delegates, dictionaries, subjects...) keeps the value the clone's constructor gave it.
	/// </summary>
	internal static class ObjectCloner
	{
		private enum Kind { None, Same, UnityObject, Event, Array, List, Class, Struct }

		private const int MaxDepth = 10;

		private static readonly Dictionary<Type, Kind> s_Kinds = new Dictionary<Type, Kind>();

		private sealed class ReferenceComparer : IEqualityComparer<Object>
		{
			public bool Equals(Object x, Object y) { return ReferenceEquals(x, y); }
			public int GetHashCode(Object o) { return RuntimeHelpers.GetHashCode(o); }
		}

		internal static Object Instantiate(Object original, Transform parent)
		{
			if (ReferenceEquals(original, null) || original.m_Destroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			var map = new Dictionary<Object, Object>(new ReferenceComparer());
			var go = original as GameObject;
			var component = original as Component;
			if (component != null)
			{
				go = component.m_GameObject;
			}
			if (go != null)
			{
				CloneHierarchy(go, parent, map);
				return map[original];
			}

			var clone = (Object)SerializedFieldRules.New(original.GetType());
			clone.NewIdentity();
			CopyFields(original, clone, map, 0);
			clone.name = original.name + "(Clone)";
			var so = clone as ScriptableObject;
			if (so != null)
			{
				EngineLifecycle.Awaken(so);
			}
			return clone;
		}

		private static void CloneHierarchy(GameObject root, Transform parent, Dictionary<Object, Object> map)
		{
			var pairs = new List<KeyValuePair<GameObject, GameObject>>();
			GameObject cloneRoot = CreateShells(root, null, map, pairs);
			cloneRoot.name = root.name + "(Clone)";

			foreach (KeyValuePair<GameObject, GameObject> pair in pairs)
			{
				List<Component> from = pair.Key.m_Components;
				List<Component> to = pair.Value.m_Components;
				for (int i = 1; i < from.Count; i++)
				{
					CopyFields(from[i], to[i], map, 0);
					var behaviour = from[i] as Behaviour;
					if (behaviour != null)
					{
						((Behaviour)to[i]).m_Enabled = behaviour.m_Enabled;
					}
				}
			}

			if (parent != null)
			{
				cloneRoot.m_Transform.m_Parent = parent;
				parent.m_Children.Add(cloneRoot.m_Transform);
			}
			foreach (KeyValuePair<GameObject, GameObject> pair in pairs)
			{
				EngineLifecycle.Register(pair.Value);
			}
			foreach (KeyValuePair<GameObject, GameObject> pair in pairs)
			{
				foreach (Component c in pair.Value.m_Components.ToArray())
				{
					EngineLifecycle.Refresh(c);
				}
			}
		}

		/// <summary>The clone's objects and components (constructed, fields not yet copied), in hierarchy order.</summary>
		private static GameObject CreateShells(GameObject source, Transform cloneParent, Dictionary<Object, Object> map,
			List<KeyValuePair<GameObject, GameObject>> pairs)
		{
			var clone = new GameObject(source.name, source.m_Transform is RectTransform);
			clone.m_ActiveSelf = source.m_ActiveSelf;
			clone.m_Transform.CopyPoseFrom(source.m_Transform);
			map[source] = clone;
			map[source.m_Transform] = clone.m_Transform;
			if (cloneParent != null)
			{
				clone.m_Transform.m_Parent = cloneParent;
				cloneParent.m_Children.Add(clone.m_Transform);
			}
			pairs.Add(new KeyValuePair<GameObject, GameObject>(source, clone));

			for (int i = 1; i < source.m_Components.Count; i++)
			{
				Component from = source.m_Components[i];
				var to = (Component)Activator.CreateInstance(from.GetType(), true);
				to.m_GameObject = clone;
				clone.m_Components.Add(to);
				map[from] = to;
			}
			foreach (Transform child in source.m_Transform.m_Children)
			{
				CreateShells(child.m_GameObject, clone.m_Transform, map, pairs);
			}
			return clone;
		}

		private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFieldRules.InstanceFields(from.GetType()))
			{
				if (f.IsStatic || f.IsLiteral)
				{
					continue;
				}
				if (!SerializedFieldRules.IsStubsType(f.DeclaringType) && !SerializedFieldRules.IsSerialized(f))
				{
					continue;
				}
				Kind kind = KindOf(f.FieldType);
				if (kind != Kind.None)
				{
					f.SetValue(to, CopyValue(f.GetValue(from), kind, f.FieldType, map, depth));
				}
			}
		}

		private static object CopyValue(object value, Kind kind, Type declared, Dictionary<Object, Object> map, int depth)
		{
			// A null class, array or list field stays null in the clone, while Unity's serializer
			// gives a custom serializable class a default instance and an array or list an empty
			// one.
			if (value == null)
			{
				return null;
			}
			switch (kind)
			{
				case Kind.UnityObject:
				{
					Object target;
					return map.TryGetValue((Object)value, out target) ? target : value;
				}
				// Every listener is dropped here, while Unity's clone keeps an event's persistent
				// (serialized) listeners and drops only those added at runtime.
				case Kind.Event:
					return SerializedFieldRules.New(value.GetType());
				case Kind.Array:
				{
					var source = (Array)value;
					Type element = declared.GetElementType();
					Kind elementKind = KindOf(element);
					Array copy = Array.CreateInstance(element, source.Length);
					for (int i = 0; i < source.Length; i++)
					{
						copy.SetValue(CopyValue(source.GetValue(i), elementKind, element, map, depth + 1), i);
					}
					return copy;
				}
				case Kind.List:
				{
					Type element = declared.GetGenericArguments()[0];
					Kind elementKind = KindOf(element);
					var copy = (IList)Activator.CreateInstance(declared);
					foreach (object item in (IList)value)
					{
						copy.Add(CopyValue(item, elementKind, element, map, depth + 1));
					}
					return copy;
				}
				case Kind.Class:
				{
					if (depth >= MaxDepth)
					{
						return null;
					}
					object copy = SerializedFieldRules.New(value.GetType());
					CopyFields(value, copy, map, depth + 1);
					return copy;
				}
				case Kind.Struct:
					// value is already a boxed copy; deep-copy its reference fields in place.
					CopyFields(value, value, map, depth + 1);
					return value;
				default:
					return value;
			}
		}

		private static Kind KindOf(Type t)
		{
			lock (s_Kinds)
			{
				Kind kind;
				if (!s_Kinds.TryGetValue(t, out kind))
				{
					kind = ComputeKind(t);
					s_Kinds[t] = kind;
				}
				return kind;
			}
		}

		private static Kind ComputeKind(Type t)
		{
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer)
			{
				return Kind.None;
			}
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
			{
				return Kind.Same;
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				return Kind.UnityObject;
			}
			if (typeof(UnityEventBase).IsAssignableFrom(t))
			{
				return Kind.Event;
			}
			if (t.IsArray)
			{
				// Jagged arrays and lists of lists count as copyable here, while Unity's
				// serializer skips nested collections and leaves the clone's own initial value.
				return t.GetArrayRank() == 1 && KindOf(t.GetElementType()) != Kind.None ? Kind.Array : Kind.None;
			}
			if (SerializedFieldRules.IsList(t))
			{
				return KindOf(t.GetGenericArguments()[0]) != Kind.None ? Kind.List : Kind.None;
			}
			if (t.IsValueType)
			{
				if (SerializedFieldRules.IsStubsType(t))
				{
					return Kind.Same;
				}
				return t.IsDefined(typeof(SerializableAttribute), false) ? Kind.Struct : Kind.None;
			}
			return SerializedFieldRules.IsSerializableClass(t) ? Kind.Class : Kind.None;
		}
	}
}
