// Stand-in for UnityEngine.GameObject (Unity engine): hierarchy node with components and active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// Index 0 is always the Transform (or the RectTransform that replaced it).
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroyOnLoad;
		// Set while Destroy runs OnDisable/OnDestroy: the object already counts as inactive.
		internal bool m_Dying;

		public GameObject(string name) : this(name, new Type[0])
		{
		}

		public GameObject(string name, params Type[] components)
		{
			bool rect = false;
			foreach (Type type in components)
			{
				rect |= type == typeof(RectTransform);
			}
			Init(name, rect);
			EngineLifecycle.Register(this);
			foreach (Type type in components)
			{
				if (!typeof(Transform).IsAssignableFrom(type))
				{
					AddComponent(type);
				}
			}
		}

		/// <summary>An unregistered object with a bare Transform, for the cloner.</summary>
		internal GameObject(string name, bool rectTransform)
		{
			Init(name, rectTransform);
		}

		private void Init(string name, bool rectTransform)
		{
			this.name = name;
			m_Transform = rectTransform ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
		}

		public Transform transform { get { return m_Transform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed || m_Dying || !m_ActiveSelf)
				{
					return false;
				}
				Transform parent = m_Transform.m_Parent;
				return parent == null || parent.m_GameObject.activeInHierarchy;
			}
		}

		/// <summary>Runs OnEnable/OnDisable down the hierarchy; deactivation stops the coroutines there.</summary>
		public void SetActive(bool value)
		{
			EngineLifecycle.SetActive(this, value);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Adds the component (and any RequireComponent types missing), fills its serializable fields
		/// as Unity's serializer would, and runs Awake/OnEnable at once when the object is active.
		/// </summary>
		public Component AddComponent(Type componentType)
		{
			if (m_Destroyed)
			{
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
				{
					ReplaceTransform();
				}
				return componentType.IsInstanceOfType(m_Transform) ? m_Transform : null;
			}
			if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
			{
				Debug.LogError("AddComponent: cannot add " + componentType.FullName + " to " + name);
				return null;
			}
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in new[] { require.m_Type0, require.m_Type1 })
				{
					if (required != null && !required.IsAbstract && GetComponent(required) == null)
					{
						AddComponent(required);
					}
				}
			}
			var component = (Component)Activator.CreateInstance(componentType, true);
			component.m_GameObject = this;
			m_Components.Add(component);
			SerializedFieldRules.FillDefaults(component);
			EngineLifecycle.Refresh(component);
			return component;
		}

		/// <summary>AddComponent&lt;RectTransform&gt;: a RectTransform takes the Transform's place, pose and links.</summary>
		private void ReplaceTransform()
		{
			Transform old = m_Transform;
			var rect = new RectTransform();
			rect.m_GameObject = this;
			rect.m_Parent = old.m_Parent;
			if (old.m_Parent != null)
			{
				List<Transform> siblings = old.m_Parent.m_Children;
				siblings[siblings.IndexOf(old)] = rect;
			}
			rect.m_Children.AddRange(old.m_Children);
			foreach (Transform child in rect.m_Children)
			{
				child.m_Parent = rect;
			}
			rect.localRotation = old.localRotation;
			rect.localScale = old.localScale;
			rect.localPosition = old.localPosition;
			m_Components[0] = rect;
			m_Transform = rect;
			old.m_Destroyed = true;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
			{
				if (c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			var result = new List<T>();
			foreach (Component c in m_Components)
			{
				if (c is T)
				{
					result.Add((T)(object)c);
				}
			}
			return result.ToArray();
		}

		/// <summary>Depth first through this object and its children; only active objects unless includeInactive.</summary>
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] found = GetComponentsInChildren<T>(includeInactive, true);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return GetComponentsInChildren<T>(includeInactive, false);
		}

		private T[] GetComponentsInChildren<T>(bool includeInactive, bool firstOnly)
		{
			var result = new List<T>();
			if (includeInactive || activeInHierarchy)
			{
				Collect(this, includeInactive, firstOnly, result);
			}
			return result.ToArray();
		}

		private static void Collect<T>(GameObject go, bool includeInactive, bool firstOnly, List<T> result)
		{
			foreach (Component c in go.m_Components)
			{
				if (c is T)
				{
					result.Add((T)(object)c);
					if (firstOnly)
					{
						return;
					}
				}
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				if (includeInactive || child.m_GameObject.m_ActiveSelf)
				{
					Collect(child.m_GameObject, includeInactive, firstOnly, result);
					if (firstOnly && result.Count > 0)
					{
						return;
					}
				}
			}
		}

		/// <summary>This object, then each parent up to the root; only objects active in the hierarchy.</summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (t.m_GameObject.activeInHierarchy)
				{
					T found = t.m_GameObject.GetComponent<T>();
					if (found != null)
					{
						return found;
					}
				}
			}
			return default(T);
		}
	}
}
