// Stand-in for Unity's UnityEngine.Renderer (not the engine): holds its material; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] Material m_SharedMaterial;
        [SerializeField] bool m_Enabled = true;
        Material m_Instance;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Material sharedMaterial { get { return m_Instance ?? m_SharedMaterial; } set { m_SharedMaterial = value; m_Instance = null; } }
        // As in Unity: reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get { if (m_Instance == null && m_SharedMaterial != null) m_Instance = new Material(m_SharedMaterial); return m_Instance ?? (m_Instance = new Material(null)); }
            set { m_Instance = value; }
        }
    }
}
