// Stand-in for the pointer input module of UnityEngine.EventSystems (stand-in only): the host's pointer presses, drags and hovers,
// dispatched to the handler components the way Unity's input module does.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Sends pointer events to an object as if the pointer were over it. Events go to the first object,
    /// from the given one up through its parents, that has an enabled handler of the event's type
    /// (enter and exit go to the object and each parent). Nothing is sent to an object that is not
    /// active in the hierarchy or that a CanvasGroup with blocksRaycasts off covers.
    /// </summary>
    public static class PointerInput
    {
        private static readonly Dictionary<GameObject, PointerEventData> s_Presses = new Dictionary<GameObject, PointerEventData>();
        private static readonly List<GameObject> s_Hovered = new List<GameObject>();
        private static int s_NextPointerId;

        /// <summary>A tap at the object's position: pointer down, pointer up, then click.</summary>
        public static void Click(GameObject go)
        {
            if (go != null)
                Click(go, ScreenPositionOf(go));
        }

        /// <summary>A tap at the given screen position over the object: pointer down, pointer up, then click.</summary>
        public static void Click(GameObject go, Vector2 screenPos)
        {
            Down(go, screenPos);
            PointerEventData data;
            if (go != null && s_Presses.TryGetValue(go, out data))
                Release(go, data, true);
        }

        /// <summary>Presses the pointer on the object; a press already held on it is released first.</summary>
        public static void Down(GameObject go, Vector2 screenPos)
        {
            ForgetDestroyed();
            if (!CanReceive(go))
                return;
            PointerEventData held;
            if (s_Presses.TryGetValue(go, out held))
                Release(go, held, false);

            var data = new PointerEventData(EventSystem.current);
            data.pointerId = s_NextPointerId++;
            data.position = screenPos;
            data.pressPosition = screenPos;
            data.delta = Vector2.zero;
            data.eligibleForClick = true;
            data.pointerCurrentRaycast = Raycast(go, screenPos);
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            s_Presses[go] = data;
            Input.SetMouseButton(0, true);

            GameObject press = ExecuteHierarchy<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d));
            if (press == null)
                press = GetEventHandler<IPointerClickHandler>(go);
            data.pointerPress = press;
            data.pointerDrag = GetEventHandler<IDragHandler>(go);
        }

        /// <summary>
        /// Moves the held pointer by delta. Without a press on the object, presses it at its position
        /// first. The first move of a press sends BeginDrag, every move sends Drag.
        /// </summary>
        public static void Drag(GameObject go, Vector2 delta)
        {
            PointerEventData data;
            if (go == null)
                return;
            if (!s_Presses.TryGetValue(go, out data))
            {
                Down(go, ScreenPositionOf(go));
                if (!s_Presses.TryGetValue(go, out data))
                    return;
            }

            data.delta = delta;
            data.position = data.position + delta;
            data.pointerCurrentRaycast = Raycast(go, data.position);
            if (data.pointerDrag == null)
                return;

            if (!data.dragging)
            {
                Execute<IBeginDragHandler>(data.pointerDrag, data, (h, d) => h.OnBeginDrag(d));
                data.dragging = true;
            }
            // As in Unity: once dragging, a press on another object than the dragged one is let go.
            if (data.pointerPress != data.pointerDrag)
            {
                Execute<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp(d));
                data.eligibleForClick = false;
                data.pointerPress = null;
            }
            Execute<IDragHandler>(data.pointerDrag, data, (h, d) => h.OnDrag(d));
        }

        /// <summary>Releases the press held on the object: PointerUp, then EndDrag if it was dragged. No click.</summary>
        public static void Up(GameObject go)
        {
            if (go == null)
                return;
            PointerEventData data;
            if (s_Presses.TryGetValue(go, out data))
            {
                Release(go, data, false);
                return;
            }
            // Nothing held: a bare release over the object.
            if (!CanReceive(go))
                return;
            data = NewEventData(go, ScreenPositionOf(go));
            ExecuteHierarchy<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp(d));
        }

        /// <summary>The pointer moves onto the object (at its position).</summary>
        public static void Enter(GameObject go)
        {
            if (go != null)
                Enter(go, ScreenPositionOf(go));
        }

        /// <summary>
        /// The pointer moves onto the object at the given screen position: hovered objects outside its
        /// parent chain get PointerExit, then the object and each parent not yet hovered get PointerEnter.
        /// </summary>
        public static void Enter(GameObject go, Vector2 screenPos)
        {
            ForgetDestroyed();
            if (!CanReceive(go))
                return;
            var chain = new List<GameObject>();
            for (Transform t = go.transform; t != null; t = t.parent)
                chain.Add(t.gameObject);

            PointerEventData data = NewEventData(go, screenPos);
            foreach (GameObject hovered in s_Hovered.ToArray())
            {
                if (!chain.Contains(hovered))
                {
                    s_Hovered.Remove(hovered);
                    Execute<IPointerExitHandler>(hovered, data, (h, d) => h.OnPointerExit(d));
                }
            }
            foreach (GameObject target in chain)
            {
                if (s_Hovered.Contains(target))
                    continue;
                s_Hovered.Add(target);
                Execute<IPointerEnterHandler>(target, data, (h, d) => h.OnPointerEnter(d));
            }
        }

        private static void Release(GameObject go, PointerEventData data, bool sendClick)
        {
            s_Presses.Remove(go);
            Input.SetMouseButton(0, s_Presses.Count > 0);
            data.delta = Vector2.zero;
            Execute<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp(d));
            if (sendClick && data.eligibleForClick && data.pointerPress != null
                && data.pointerPress == GetEventHandler<IPointerClickHandler>(go))
            {
                Execute<IPointerClickHandler>(data.pointerPress, data, (h, d) => h.OnPointerClick(d));
            }
            data.eligibleForClick = false;
            data.pointerPress = null;
            if (data.pointerDrag != null && data.dragging)
                Execute<IEndDragHandler>(data.pointerDrag, data, (h, d) => h.OnEndDrag(d));
            data.dragging = false;
            data.pointerDrag = null;
        }

        private static PointerEventData NewEventData(GameObject go, Vector2 screenPos)
        {
            var data = new PointerEventData(EventSystem.current);
            data.pointerId = s_NextPointerId++;
            data.position = screenPos;
            data.pointerCurrentRaycast = Raycast(go, screenPos);
            data.pointerEnter = go;
            return data;
        }

        /// <summary>For a screen-space overlay canvas the world position is the screen position.</summary>
        private static Vector2 ScreenPositionOf(GameObject go)
        {
            Vector3 p = go.transform.position;
            return new Vector2(p.x, p.y);
        }

        private static RaycastResult Raycast(GameObject go, Vector2 screenPos)
        {
            var result = new RaycastResult();
            result.screenPosition = screenPos;
            for (Transform t = go.transform; t != null && result.module == null; t = t.parent)
            {
                foreach (BaseRaycaster raycaster in t.gameObject.GetComponents<BaseRaycaster>())
                {
                    if (raycaster.IsActive())
                    {
                        result.module = raycaster;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// As Graphic.Raycast: CanvasGroups on the object and its parents with blocksRaycasts off hide it,
        /// up to a group that ignores parent groups or a canvas that overrides sorting.
        /// </summary>
        private static bool CanReceive(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
                return false;
            bool ignoreParentGroups = false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                bool continueTraversal = true;
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    var canvas = c as Canvas;
                    if (canvas != null && canvas.overrideSorting)
                        continueTraversal = false;
                    var group = c as CanvasGroup;
                    if (group == null || !group.enabled)
                        continue;
                    if (!ignoreParentGroups)
                    {
                        if (group.ignoreParentGroups)
                            ignoreParentGroups = true;
                        if (!group.blocksRaycasts)
                            return false;
                    }
                }
                if (!continueTraversal)
                    break;
            }
            return true;
        }

        private static void ForgetDestroyed()
        {
            s_Hovered.RemoveAll(go => go == null);
            var gone = new List<GameObject>();
            foreach (GameObject go in s_Presses.Keys)
                if (go == null)
                    gone.Add(go);
            foreach (GameObject go in gone)
                s_Presses.Remove(go);
        }

        private static List<T> GetEventList<T>(GameObject go) where T : class, IEventSystemHandler
        {
            var list = new List<T>();
            if (go == null || !go.activeInHierarchy)
                return list;
            foreach (Component c in go.GetComponents<Component>())
            {
                var handler = c as T;
                if (handler == null)
                    continue;
                var behaviour = c as Behaviour;
                if (behaviour != null && !behaviour.isActiveAndEnabled)
                    continue;
                list.Add(handler);
            }
            return list;
        }

        /// <summary>Calls every enabled T handler on the object; true when there was one.</summary>
        private static bool Execute<T>(GameObject target, PointerEventData data, Action<T, PointerEventData> functor)
            where T : class, IEventSystemHandler
        {
            List<T> handlers = GetEventList<T>(target);
            foreach (T handler in handlers)
            {
                // A handler still enabled when its turn comes (an earlier one may have changed that).
                var behaviour = handler as Behaviour;
                if (behaviour != null && !behaviour.isActiveAndEnabled)
                    continue;
                try
                {
                    functor(handler, data);
                }
                catch (Exception e)
                {
                    // As Unity's ExecuteEvents: a failing handler is logged and the others still run.
                    Debug.LogError(e);
                }
            }
            return handlers.Count > 0;
        }

        /// <summary>Sends to the first object from root upwards that has a T handler; returns it.</summary>
        private static GameObject ExecuteHierarchy<T>(GameObject root, PointerEventData data, Action<T, PointerEventData> functor)
            where T : class, IEventSystemHandler
        {
            GameObject target = GetEventHandler<T>(root);
            if (target == null)
                return null;
            Execute(target, data, functor);
            return target;
        }

        private static GameObject GetEventHandler<T>(GameObject root) where T : class, IEventSystemHandler
        {
            if (root == null)
                return null;
            for (Transform t = root.transform; t != null; t = t.parent)
                if (GetEventList<T>(t.gameObject).Count > 0)
                    return t.gameObject;
            return null;
        }
    }
}
