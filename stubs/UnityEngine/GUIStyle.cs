// Stand-in for Unity's UnityEngine.GUIStyle (not the engine): the look of an immediate-mode GUI control; sizes are measured plainly
// (characters times half the font size), as nothing is drawn headless.
namespace UnityEngine
{
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment { get; set; }
        public FontStyle fontStyle { get; set; }
        public bool wordWrap { get; set; }
        public int fontSize { get; set; }
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { normal = other.normal; alignment = other.alignment; fontStyle = other.fontStyle; wordWrap = other.wordWrap; fontSize = other.fontSize; }
        // A style named by the skin ("box", "label", ...).
        public static implicit operator GUIStyle(string str) { return GUI.skin.FindStyle(str) ?? new GUIStyle(); }
        public static GUIStyle none { get { return new GUIStyle(); } }
        float Size { get { return fontSize > 0 ? fontSize : 13; } }
        public Vector2 CalcSize(GUIContent content)
        {
            string t = content == null || content.text == null ? "" : content.text;
            float w = 0; foreach (string l in t.Split('\n')) w = Mathf.Max(w, l.Length * Size * 0.5f);
            return new Vector2(w, t.Split('\n').Length * Size);
        }
        public float CalcHeight(GUIContent content, float width)
        {
            Vector2 s = CalcSize(content);
            return wordWrap && width > 0 ? Mathf.Ceil(s.x / width) * Size : s.y;
        }
    }
}
