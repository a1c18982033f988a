// Stand-in for the push notification service (OneSignal): keeps the tags the device sends.
using System.Collections.Generic;

namespace Services
{
    /// <summary>
    /// The device's tags as the push service holds them; a tag is what pushes are targeted by.
    /// Kept in memory until Clear; calls may come from any thread.
    /// </summary>
    public static class PushNotifications
    {
        static readonly object s_Lock = new object();
        static readonly Dictionary<string, string> s_Tags = new Dictionary<string, string>();

        /// <summary>
        /// Sets (or replaces) a tag on this device.
        /// </summary>
        public static void SendTag(string key, string value)
        {
            lock (s_Lock)
            {
                s_Tags[key] = value;
            }
            UnityEngine.Debug.Log(string.Format("Push: tag {0}={1}", key, value));
        }

        /// <summary>
        /// A snapshot of the device's tags.
        /// </summary>
        public static IDictionary<string, string> Tags
        {
            get
            {
                lock (s_Lock)
                {
                    return new Dictionary<string, string>(s_Tags);
                }
            }
        }

        /// <summary>
        /// Stand-in only: forgets every tag.
        /// </summary>
        public static void Clear()
        {
            lock (s_Lock)
            {
                s_Tags.Clear();
            }
        }
    }
}
