// Stand-in for Unity's UnityEngine.GUIContent (not the engine): what an immediate-mode GUI control shows.
namespace UnityEngine
{
    public class GUIContent
    {
        public string text;
        public Texture image;
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public static GUIContent none { get { return new GUIContent(""); } }
    }
}
