// Stand-in for Unity's object lifecycle (stand-in only, internal): the live objects, Awake/OnEnable/Start/OnDisable/OnDestroy
// ordering, activation down the hierarchy, deferred Destroy, and the per-frame message passes used by EngineLoop.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	internal static class EngineLifecycle
	{
		private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		private static readonly List<ScriptableObject> s_ScriptableObjects = new List<ScriptableObject>();
		private static readonly List<Component> s_PendingStart = new List<Component>();
		private static readonly List<Object> s_PendingDestroy = new List<Object>();
		private static readonly List<KeyValuePair<Object, double>> s_DelayedDestroy = new List<KeyValuePair<Object, double>>();

		internal static void Register(GameObject go) { s_GameObjects.Add(go); }

		internal static GameObject[] SnapshotGameObjects() { return s_GameObjects.ToArray(); }

		// ---- Awake / OnEnable / OnDisable ----

		/// <summary>
		/// Brings the component's messages in line with its state: Awake the first time its object is
		/// active, OnEnable when it becomes active and enabled (queuing Start), OnDisable when it stops being so.
		/// </summary>
		internal static void Refresh(Component c)
		{
			if (c.m_Destroyed || c is Transform || c.m_GameObject == null)
			{
				return;
			}
			bool active = c.m_GameObject.activeInHierarchy;
			if (active && !c.m_Awoken)
			{
				c.m_Awoken = true;
				EngineMessages.Send(c, EngineMessages.Awake);
				if (c.m_Destroyed)
				{
					return;
				}
				active = c.m_GameObject.activeInHierarchy;
			}
			var behaviour = c as Behaviour;
			bool live = active && (behaviour == null || behaviour.m_Enabled);
			if (live && !c.m_Live)
			{
				c.m_Live = true;
				if (!c.m_Started && !c.m_StartQueued)
				{
					c.m_StartQueued = true;
					s_PendingStart.Add(c);
				}
				EngineMessages.Send(c, EngineMessages.OnEnable);
			}
			else if (!live && c.m_Live)
			{
				c.m_Live = false;
				EngineMessages.Send(c, EngineMessages.OnDisable);
			}
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.m_Destroyed || go.m_ActiveSelf == value)
			{
				return;
			}
			bool was = go.activeInHierarchy;
			go.m_ActiveSelf = value;
			if (was != go.activeInHierarchy)
			{
				Propagate(go);
			}
		}

		/// <summary>After the object's activeInHierarchy changed: refresh it and its children top-down.</summary>
		internal static void Propagate(GameObject go)
		{
			if (!go.activeInHierarchy)
			{
				StopCoroutines(go);
			}
			foreach (Component c in go.m_Components.ToArray())
			{
				Refresh(c);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				if (child.m_GameObject.m_ActiveSelf)
				{
					Propagate(child.m_GameObject);
				}
			}
		}

		private static void StopCoroutines(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb != null)
				{
					Coroutine.StopAll(mb);
				}
			}
		}

		// ---- ScriptableObject ----

		internal static void Awaken(ScriptableObject so)
		{
			s_ScriptableObjects.Add(so);
			so.m_Awoken = true;
			EngineMessages.Send(so, EngineMessages.Awake);
			if (!so.m_Destroyed)
			{
				so.m_Live = true;
				EngineMessages.Send(so, EngineMessages.OnEnable);
			}
		}

		// ---- frame passes ----

		/// <summary>Start for every behaviour enabled since the last pass (and for those their Start enables).</summary>
		internal static void RunStarts()
		{
			for (int pass = 0; pass < 100 && s_PendingStart.Count > 0; pass++)
			{
				Component[] pending = s_PendingStart.ToArray();
				s_PendingStart.Clear();
				foreach (Component c in pending)
				{
					c.m_StartQueued = false;
					if (c.m_Destroyed || c.m_Started || !c.m_Live)
					{
						continue;
					}
					c.m_Started = true;
					EngineMessages.Send(c, EngineMessages.Start);
				}
			}
		}

		/// <summary>
		/// Sends Update, LateUpdate or OnGUI to every component that is active, enabled and started
		/// when the pass begins and still is when its turn comes; one enabled during the pass waits
		/// for the next frame.
		/// </summary>
		internal static void SendToStarted(string message)
		{
			var targets = new List<Component>();
			foreach (GameObject go in SnapshotGameObjects())
			{
				if (!go.m_Destroyed)
				{
					targets.AddRange(go.m_Components.Where(c => c.m_Live && c.m_Started && !c.m_Destroyed));
				}
			}
			foreach (Component c in targets)
			{
				if (c.m_Live && !c.m_Destroyed)
				{
					EngineMessages.Send(c, message);
				}
			}
		}

		/// <summary>Sends the message with its argument to every active, enabled component.</summary>
		internal static void SendToLive(string message, object argument)
		{
			foreach (GameObject go in SnapshotGameObjects())
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c.m_Live && !c.m_Destroyed)
					{
						EngineMessages.Send(c, message, argument);
					}
				}
			}
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (delay > 0f)
			{
				s_DelayedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + delay));
			}
			else
			{
				s_PendingDestroy.Add(obj);
			}
		}

		/// <summary>End of frame: carries out the Destroy calls made so far (and those made by OnDestroy).</summary>
		internal static void ProcessDestroys()
		{
			for (int i = s_DelayedDestroy.Count - 1; i >= 0; i--)
			{
				if (Time.s_Time >= s_DelayedDestroy[i].Value)
				{
					s_PendingDestroy.Add(s_DelayedDestroy[i].Key);
					s_DelayedDestroy.RemoveAt(i);
				}
			}
			for (int pass = 0; pass < 100 && s_PendingDestroy.Count > 0; pass++)
			{
				Object[] pending = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object obj in pending)
				{
					DestroyNow(obj);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
			{
				return;
			}
			var go = obj as GameObject;
			var component = obj as Component;
			var so = obj as ScriptableObject;
			if (go != null)
			{
				DestroyGameObject(go);
			}
			else if (component is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + component.name + "'. Destroy the GameObject instead.");
			}
			else if (component != null)
			{
				DestroyComponent(component);
			}
			else if (so != null)
			{
				if (so.m_Live)
				{
					so.m_Live = false;
					EngineMessages.Send(so, EngineMessages.OnDisable);
				}
				if (so.m_Awoken)
				{
					EngineMessages.Send(so, EngineMessages.OnDestroy);
				}
				so.m_Destroyed = true;
				s_ScriptableObjects.Remove(so);
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		/// <summary>OnDisable, then OnDestroy (for components that were awake) down the hierarchy; then gone.</summary>
		private static void DestroyGameObject(GameObject root)
		{
			var all = new List<GameObject>();
			CollectSubtree(root, all);
			root.m_Dying = true;
			foreach (GameObject go in all)
			{
				StopCoroutines(go);
			}
			foreach (GameObject go in all)
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					Refresh(c);
				}
			}
			foreach (GameObject go in all)
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c.m_Awoken && !c.m_Destroyed)
					{
						EngineMessages.Send(c, EngineMessages.OnDestroy);
					}
				}
			}
			Transform parent = root.m_Transform.m_Parent;
			if (parent != null)
			{
				parent.m_Children.Remove(root.m_Transform);
			}
			foreach (GameObject go in all)
			{
				foreach (Component c in go.m_Components)
				{
					c.m_Live = false;
					c.m_Destroyed = true;
				}
				go.m_Destroyed = true;
				s_GameObjects.Remove(go);
			}
		}

		private static void CollectSubtree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				CollectSubtree(child.m_GameObject, into);
			}
		}

		private static void DestroyComponent(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb != null)
			{
				Coroutine.StopAll(mb);
			}
			if (c.m_Live)
			{
				c.m_Live = false;
				EngineMessages.Send(c, EngineMessages.OnDisable);
			}
			if (c.m_Awoken)
			{
				EngineMessages.Send(c, EngineMessages.OnDestroy);
			}
			c.m_GameObject.m_Components.Remove(c);
			c.m_Destroyed = true;
		}

		/// <summary>SceneManager.LoadScene: destroys every root not kept by DontDestroyOnLoad.</summary>
		internal static void DestroySceneRoots()
		{
			foreach (GameObject go in SnapshotGameObjects())
			{
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad)
				{
					DestroyNow(go);
				}
			}
		}

		/// <summary>EngineLoop.Reset: destroys every object at once and forgets all pending work.</summary>
		internal static void Reset()
		{
			// OnDestroy handlers may create objects again; those go too.
			for (int pass = 0; pass < 10 && s_GameObjects.Count > 0; pass++)
			{
				foreach (GameObject go in SnapshotGameObjects())
				{
					DestroyNow(go);
				}
			}
			foreach (ScriptableObject so in s_ScriptableObjects.ToArray())
			{
				DestroyNow(so);
			}
			s_GameObjects.Clear();
			s_ScriptableObjects.Clear();
			s_PendingStart.Clear();
			s_PendingDestroy.Clear();
			s_DelayedDestroy.Clear();
			Coroutine.Clear();
		}
	}
}
