// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData (not the engine): a pointer (touch or mouse) event as the start's input sends it.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public bool dragging { get; set; }
        public bool eligibleForClick { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerEnter { get; set; }
        // The press's camera is its canvas's, taken as the press is set (Unity's from the raycaster that hit it): where it was pressed.
        GameObject m_PointerPress;
        public GameObject pointerPress
        {
            get { return m_PointerPress; }
            set { m_PointerPress = value; Canvas canvas = value == null ? null : value.GetComponentInParent<Canvas>(); pressEventCamera = canvas == null ? null : canvas.rootCanvas.worldCamera; }
        }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public Camera pressEventCamera { get; private set; }
    }
}
