// Stand-in for UnityEngine.Event and UnityEngine.EventType (Unity engine): the GUI event that OnGUI is handling.
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		Repaint = 7
	}

	public class Event
	{
		private static Event s_Current = new Event { type = EventType.Repaint };

		public EventType type { get; set; }

		/// <summary>The event OnGUI handles now; the engine loop may set it, and it is a Repaint otherwise.</summary>
		public static Event current
		{
			get { return s_Current; }
			set { s_Current = value ?? new Event { type = EventType.Repaint }; }
		}
	}
}
