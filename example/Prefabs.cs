using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;

namespace Example
{
	/// <summary>
	/// Builds prefabs in code, as a build's asset database would hold them. A prefab sits under an
	/// inactive holder, so it gets no Awake until it is instantiated. Its component's serialized
	/// references are filled the way a designer would: each UI element, object or child component
	/// becomes a child object named after its field, data assets come from Resources/Data, and art and
	/// sounds are blank placeholders. What a job needs beyond that, its area sets on the prefab.
	/// </summary>
	public static class Prefabs
	{
		private const int MaxDepth = 4;
		private static GameObject s_Holder;

		/// <summary>The inactive object that holds every prefab.</summary>
		public static Transform Holder
		{
			get
			{
				if (s_Holder == null)
				{
					s_Holder = new GameObject("Prefabs");
					s_Holder.SetActive(false);
					UnityEngine.Object.DontDestroyOnLoad(s_Holder);
				}
				return s_Holder.transform;
			}
		}

		/// <summary>A prefab with the component, its references filled.</summary>
		public static T Create<T>(string name) where T : Component
		{
			return (T)Create(name, typeof(T));
		}

		public static Component Create(string name, Type type)
		{
			GameObject prefab = Object(name, Holder);
			return Add(prefab, type, 0);
		}

		/// <summary>Builds a scene object with its component filled, then activates it (Awake runs).</summary>
		public static T Scene<T>(string name, Action<T> setUp = null) where T : Component
		{
			GameObject go = Object(name, null);
			go.SetActive(false);
			var component = (T)Add(go, typeof(T), 0);
			if (setUp != null)
			{
				setUp(component);
			}
			go.SetActive(true);
			return component;
		}

		/// <summary>An object with a RectTransform, as under a canvas.</summary>
		public static GameObject Object(string name, Transform parent)
		{
			var go = new GameObject(name, typeof(RectTransform));
			if (parent != null)
			{
				go.transform.SetParent(parent, false);
			}
			return go;
		}

		/// <summary>
		/// A child control (Button by default, or Toggle or Slider) whose click or change calls the
		/// target's public method, as a call wired in the inspector would.
		/// </summary>
		public static GameObject Control<TControl>(Component target, string name, string method) where TControl : Component
		{
			GameObject control = Object(name, target.transform);
			control.AddComponent<TControl>();
			InspectorCall call = control.AddComponent<InspectorCall>();
			call.Target = target;
			call.Method = method;
			return control;
		}

		public static GameObject Button(Component target, string name, string method)
		{
			return Control<UnityEngine.UI.Button>(target, name, method);
		}

		/// <summary>Adds the component and fills its serialized references.</summary>
		public static Component Add(GameObject go, Type type, int depth)
		{
			Component component = go.GetComponent(type) ?? go.AddComponent(type);
			Fill(component, go, depth);
			return component;
		}

		/// <summary>A ScriptableObject read from the JSON at that Resources path, named after the file.</summary>
		public static T Asset<T>(string path) where T : ScriptableObject
		{
			return (T)Asset(typeof(T), path);
		}

		public static ScriptableObject Asset(Type type, string path)
		{
			ScriptableObject asset = ScriptableObject.CreateInstance(type);
			asset.name = path.Split('/').Last();
			var data = Resources.Load<TextAsset>(path);
			if (data != null)
			{
				JsonUtility.FromJsonOverwrite(data.text, asset);
			}
			Fill(asset, null, MaxDepth - 1);
			return asset;
		}

		/// <summary>A blank sprite.</summary>
		public static Sprite Sprite(string name)
		{
			Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
			sprite.name = name;
			return sprite;
		}

		/// <summary>Fills null serialized references of a component, asset or serializable value.</summary>
		private static void Fill(object target, GameObject owner, int depth)
		{
			if (depth >= MaxDepth)
			{
				return;
			}
			foreach (FieldInfo field in SerializedFields(target.GetType()))
			{
				object value = field.GetValue(target);
				if (value is UnityEngine.Object ? (UnityEngine.Object)value != null : value != null && !IsSerializableValue(field.FieldType))
				{
					continue;
				}
				if (value != null)
				{
					Fill(value, owner, depth + 1);
					continue;
				}
				object made = Make(field.FieldType, field.Name, owner, depth);
				if (made != null)
				{
					field.SetValue(target, made);
				}
			}
		}

		private static object Make(Type type, string name, GameObject owner, int depth)
		{
			bool prefab = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
			Transform parent = prefab || owner == null ? Holder : owner.transform;
			if (type == typeof(GameObject))
			{
				return Object(name, parent);
			}
			if (type == typeof(Transform) || type == typeof(RectTransform))
			{
				return Object(name, parent).transform;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract || IsSingleton(type) || owner == null && !prefab)
				{
					return null;
				}
				return Add(Object(name, parent), type, depth + 1);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				return type.IsAbstract ? null : Asset(type, "Data/" + type.Name);
			}
			if (type == typeof(Sprite))
			{
				return Sprite(name);
			}
			if (type == typeof(Texture2D) || type == typeof(Texture))
			{
				return new Texture2D(4, 4) { name = name };
			}
			if (type == typeof(AudioClip))
			{
				return AudioClip.Create(name, 1f);
			}
			if (type == typeof(Material))
			{
				return new Material(Shader.Find("UI/Default")) { name = name };
			}
			if (type == typeof(Shader))
			{
				return Shader.Find(name);
			}
			if (type == typeof(AudioMixer))
			{
				return new AudioMixer { name = name };
			}
			return null;
		}

		private static bool IsSingleton(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Singleton<>))
				{
					return true;
				}
			}
			return false;
		}

		private static bool IsSerializableValue(Type type)
		{
			return type.IsClass && type != typeof(string) && !typeof(IEnumerable).IsAssignableFrom(type) &&
				type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) &&
				type.Namespace != "UnityEngine.Events";
		}

		/// <summary>The fields Unity's serializer keeps, of the game's own types only.</summary>
		private static FieldInfo[] SerializedFields(Type type)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			var fields = new System.Collections.Generic.List<FieldInfo>();
			for (Type t = type; t != null && t.Assembly == typeof(PagesSystem.PageStack).Assembly; t = t.BaseType)
			{
				fields.AddRange(t.GetFields(flags).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) &&
					(f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
			}
			return fields.ToArray();
		}
	}
}
