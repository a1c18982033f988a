// Stand-in for MonsterLove.StateMachine.StateMachine<T> (MonsterLove StateMachine library): binds the
// owner's <State>_Enter / <State>_Exit methods by name (private ones too) and calls them on ChangeState;
// an Enter or Exit that returns IEnumerator runs as a coroutine on the owner, and a newer ChangeState
// stops the earlier one's routine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace MonsterLove.StateMachine
{
    /// <summary>
    /// Only &lt;State&gt;_Enter and &lt;State&gt;_Exit methods are bound and called on ChangeState
    /// in this stub, unlike the MonsterLove library, which also calls the owner's
    /// &lt;State&gt;_Update, &lt;State&gt;_LateUpdate and &lt;State&gt;_FixedUpdate methods every
    /// frame while that state is current; here no per-frame method runs.
    /// </summary>
    public class StateMachine<T> where T : struct
    {
        private readonly MonoBehaviour _component;
        private readonly Dictionary<T, MethodInfo> _enter = new Dictionary<T, MethodInfo>();
        private readonly Dictionary<T, MethodInfo> _exit = new Dictionary<T, MethodInfo>();
        private T _state;
        private bool _hasState;
        private int _transition;

        public StateMachine(MonoBehaviour component)
        {
            if (component == null) throw new ArgumentNullException("component");
            if (!typeof(T).IsEnum) throw new ArgumentException("StateMachine<T> needs an enum type, not " + typeof(T).Name);
            _component = component;
            foreach (T state in Enum.GetValues(typeof(T)))
            {
                Bind(state, "Enter", _enter);
                Bind(state, "Exit", _exit);
            }
        }

        public static StateMachine<T> Initialize(MonoBehaviour component)
        {
            return new StateMachine<T>(component);
        }

        public void ChangeState(T newState)
        {
            if (_hasState && EqualityComparer<T>.Default.Equals(_state, newState)) return;
            int transition = ++_transition;
            IEnumerator exitRoutine = _hasState ? Invoke(_exit, _state) : null;
            if (exitRoutine != null)
            {
                _component.StartCoroutine(ExitThenEnter(transition, exitRoutine, newState));
            }
            else
            {
                Enter(transition, newState);
            }
        }

        private void Enter(int transition, T newState)
        {
            _state = newState;
            _hasState = true;
            IEnumerator enterRoutine = Invoke(_enter, newState);
            if (enterRoutine != null) _component.StartCoroutine(Guard(transition, enterRoutine));
        }

        private IEnumerator ExitThenEnter(int transition, IEnumerator exitRoutine, T newState)
        {
            IEnumerator exit = Guard(transition, exitRoutine);
            while (exit.MoveNext()) yield return exit.Current;
            if (transition == _transition) Enter(transition, newState);
        }

        /// <summary>Runs the routine only while no newer transition has started.</summary>
        private IEnumerator Guard(int transition, IEnumerator routine)
        {
            while (transition == _transition && routine.MoveNext()) yield return routine.Current;
        }

        private IEnumerator Invoke(Dictionary<T, MethodInfo> methods, T state)
        {
            MethodInfo method;
            if (!methods.TryGetValue(state, out method)) return null;
            return method.Invoke(_component, null) as IEnumerator;
        }

        private void Bind(T state, string suffix, Dictionary<T, MethodInfo> into)
        {
            string name = state + "_" + suffix;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = _component.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, flags, null, Type.EmptyTypes, null);
                if (method == null) continue;
                if (method.ReturnType != typeof(void) && method.ReturnType != typeof(IEnumerator))
                {
                    throw new ArgumentException(string.Format("{0}.{1} must return void or IEnumerator", type.Name, name));
                }
                into[state] = method;
                return;
            }
        }
    }
}
