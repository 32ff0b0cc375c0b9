// Stand-in for Unity's UnityEngine.LineRenderer (not the engine): holds its points and colours; nothing is drawn.
namespace UnityEngine
{
    public sealed class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[0];
        [SerializeField] Color m_StartColor = Color.white, m_EndColor = Color.white;
        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public Color endColor { get { return m_EndColor; } set { m_EndColor = value; } }
        public int numPositions { get { return m_Positions.Length; } set { System.Array.Resize(ref m_Positions, value); } }
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
    }
}
