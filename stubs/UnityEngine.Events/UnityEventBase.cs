// Stand-in for UnityEngine.Events.UnityEventBase (Unity engine): the runtime listener list shared by all UnityEvents.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        private List<Delegate> m_Calls = new List<Delegate>();

        private List<Delegate> Calls
        {
            get { return m_Calls ?? (m_Calls = new List<Delegate>()); }
        }

        protected void AddCall(Delegate call)
        {
            if (call != null)
                Calls.Add(call);
        }

        /// <summary>Removes every registration of the same method on the same target.</summary>
        protected void RemoveCall(Delegate call)
        {
            if (call != null)
                Calls.RemoveAll(c => c.Equals(call));
        }

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }

        /// <summary>
        /// The listeners as they were when Invoke began: a listener added during an Invoke runs
        /// from the next Invoke on, one removed during it still runs this time.
        /// </summary>
        protected Delegate[] PrepareInvoke()
        {
            return Calls.ToArray();
        }
    }
}
