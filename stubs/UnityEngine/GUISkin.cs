// Stand-in for Unity's UnityEngine.GUISkin (not the engine): the styles of the immediate-mode GUI.
namespace UnityEngine
{
    public sealed class GUISkin : ScriptableObject
    {
        public Font font;
        public GUIStyle label = new GUIStyle();
        public GUIStyle box = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUIStyle FindStyle(string styleName)
        {
            switch (styleName) { case "label": return label; case "box": return box; case "button": return button; default: return null; }
        }
    }
}
