// Stand-in for the game's analytics service (the remote event collector): logs every event and keeps it in memory.
using System.Collections.Generic;

namespace Services
{
    /// <summary>
    /// Receives analytics events from the game's client code. Events are kept in arrival order
    /// until Clear; calls may come from any thread.
    /// </summary>
    public static class AnalyticsService
    {
        /// <summary>
        /// One received event: its name and its named values.
        /// </summary>
        public class Record
        {
            public readonly string EventName;
            public readonly IDictionary<string, object> Parameters;

            public Record(string eventName, IDictionary<string, object> parameters)
            {
                EventName = eventName;
                Parameters = parameters;
            }

            public override string ToString()
            {
                var parts = new List<string>();
                foreach (var pair in Parameters)
                {
                    parts.Add(pair.Key + "=" + pair.Value);
                }
                return EventName + " {" + string.Join(", ", parts) + "}";
            }
        }

        static readonly object s_Lock = new object();
        static readonly List<Record> s_Records = new List<Record>();

        /// <summary>
        /// Records the event (with a copy of its parameters) and logs it.
        /// </summary>
        public static void Send(string eventName, IDictionary<string, object> parameters)
        {
            var record = new Record(eventName, new Dictionary<string, object>(parameters ?? new Dictionary<string, object>()));
            lock (s_Lock)
            {
                s_Records.Add(record);
            }
            UnityEngine.Debug.Log("Analytics: " + record);
        }

        /// <summary>
        /// A snapshot of the events received so far, oldest first.
        /// </summary>
        public static IList<Record> Records
        {
            get
            {
                lock (s_Lock)
                {
                    return s_Records.ToArray();
                }
            }
        }

        public static void Clear()
        {
            lock (s_Lock)
            {
                s_Records.Clear();
            }
        }
    }
}
