// Stand-in for Unity's UnityEngine.RenderSettings (not the engine): the scene's render settings, holding the skybox material.
namespace UnityEngine
{
    public sealed class RenderSettings : Object
    {
        public static Material skybox { get; set; } = new Material((Material)null);
    }
}
