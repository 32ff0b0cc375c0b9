// Stand-in for Unity's UnityEngine.GUI (not the engine): the immediate-mode GUI; OnGUI is not called headless and nothing is drawn,
// so controls report no click.
namespace UnityEngine
{
    public static class GUI
    {
        public delegate void WindowFunction(int id);
        static GUISkin s_Skin;
        public static GUISkin skin { get { if (s_Skin == null) s_Skin = ScriptableObject.CreateInstance<GUISkin>(); return s_Skin; } set { s_Skin = value; } }
        public static Color color { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool Button(Rect position, string text) { return false; }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return false; }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void FocusControl(string name) { }
        public static void SetNextControlName(string name) { }
    }
}
