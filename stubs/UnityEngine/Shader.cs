// Stand-in for Unity's UnityEngine.Shader (not the engine): a shader asset; nothing is drawn.
namespace UnityEngine
{
    public sealed class Shader : Object { }
}
