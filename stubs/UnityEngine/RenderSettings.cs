// Stand-in for Unity's UnityEngine.RenderSettings (not the engine): the scene's render settings; nothing is drawn headless.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Material skybox { get; set; } = new Material(null);
    }
}
