// Stand-in for Unity's UnityEngine.Event (not the engine): the immediate-mode GUI's input event. No input headless: the current event
// is an ignored one.
namespace UnityEngine
{
    public sealed class Event
    {
        static readonly Event s_Current = new Event();
        public static Event current { get { return s_Current; } }
        public EventType type { get; set; } = EventType.Ignore;
        public KeyCode keyCode { get; set; }
        public int button { get; set; }
        public bool control { get; set; }
        public Vector2 delta { get; set; }
        public void Use() { type = EventType.Used; }
    }
}
