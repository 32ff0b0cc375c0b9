// Stand-in for Unity's UnityEngine.Font (not the engine): a font asset; nothing is drawn.
namespace UnityEngine
{
    public sealed class Font : Object { }
}
