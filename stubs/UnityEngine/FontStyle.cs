// Stand-in for Unity's UnityEngine.FontStyle (not the engine).
namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}
