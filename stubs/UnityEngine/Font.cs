// Stand-in for Unity's UnityEngine.Font (not the engine): a font asset; nothing is drawn.
namespace UnityEngine
{
    public sealed class Font : Object
    {
        [SerializeField] int m_FontSize = 16;
        public int fontSize { get { return m_FontSize; } }
    }
}
