// Stand-in for UnityEngine.Object (Unity engine): identity, name, destroyed-reads-as-null, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int s_NextInstanceId;

		private int m_InstanceId;
		private string m_Name = string.Empty;

		// Set once the object is really destroyed (Destroy takes effect at the end of the frame).
		internal bool m_Destroyed;

		public Object()
		{
			m_InstanceId = ++s_NextInstanceId;
		}

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value ?? string.Empty; }

		public HideFlags hideFlags { get; set; }

		/// <summary>A fresh identity for a copy made without running a constructor.</summary>
		internal void NewIdentity()
		{
			m_InstanceId = ++s_NextInstanceId;
			m_Destroyed = false;
		}

		// ---- null semantics: a destroyed object compares equal to null and reads as false ----

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_Destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
			{
				return false;
			}
			return this == (Object)other;
		}

		public override int GetHashCode() { return m_InstanceId; }

		public override string ToString()
		{
			return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		// ---- Instantiate ----

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)ObjectCloner.Instantiate(original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)ObjectCloner.Instantiate(original, parent);
		}

		// ---- Destroy ----

		/// <summary>Destroys the object at the end of the current frame.</summary>
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		/// <summary>Destroys the object at the end of the first frame at least t seconds (scaled) from now.</summary>
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
			{
				return;
			}
			EngineLifecycle.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj))
			{
				return;
			}
			EngineLifecycle.DestroyNow(obj);
		}

		/// <summary>Keeps the object's root when SceneManager.LoadScene replaces the scene.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component component = target as Component;
			if (component != null)
			{
				go = component.gameObject;
			}
			if (go != null)
			{
				go.transform.root.gameObject.m_DontDestroyOnLoad = true;
			}
		}

		// ---- Find ----

		/// <summary>The first component (or GameObject) of the type on an object active in the hierarchy.</summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object found in FindActive(type))
			{
				return found;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var result = new List<T>();
			foreach (Object found in FindActive(typeof(T)))
			{
				result.Add((T)found);
			}
			return result.ToArray();
		}

		private static IEnumerable<Object> FindActive(Type type)
		{
			foreach (GameObject go in EngineLifecycle.SnapshotGameObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					yield return go;
					continue;
				}
				foreach (Component c in go.m_Components.ToArray())
				{
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
					{
						yield return c;
					}
				}
			}
		}
	}
}
