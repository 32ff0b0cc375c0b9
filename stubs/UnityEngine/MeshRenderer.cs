// Stand-in for Unity's UnityEngine.MeshRenderer (not the engine).
namespace UnityEngine
{
    public class MeshRenderer : Renderer { }
}
