// Stand-in for Unity's UnityEngine.TextMesh (not the engine): a 3D text; keeps its text.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value; } }
    }
}
