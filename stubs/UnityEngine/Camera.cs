// Stand-in for Unity's UnityEngine.Camera (not the engine): a viewport onto the world mapped to the Screen size; renders nothing.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField] float m_Depth;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        // The viewport part of the screen this camera covers.
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
        public int pixelWidth { get { return Mathf.RoundToInt(m_Rect.width * Screen.width); } }
        public int pixelHeight { get { return Mathf.RoundToInt(m_Rect.height * Screen.height); } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        // The enabled camera tagged MainCamera.
        public static Camera main
        {
            get { foreach (Object o in EngineLoop.FindObjects(typeof(Camera), false)) { var c = (Camera)o; if (c.enabled && c.CompareTag("MainCamera")) return c; } return null; }
        }
        public static Camera current { get { return null; } }
        float HalfHeight { get { return m_OrthographicSize; } }
        float HalfWidth { get { return m_OrthographicSize * Screen.width / Screen.height; } }
        // Orthographic mapping: viewport (0..1) to the camera's view rectangle around its position.
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2f * HalfWidth, (v.y - 0.5f) * 2f * HalfHeight, v.z);
        }
        public Ray ViewportPointToRay(Vector3 v)
        {
            return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, m_NearClipPlane)), transform.forward);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(l.x / (2f * HalfWidth) + 0.5f, l.y / (2f * HalfHeight) + 0.5f, l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
    }
}
