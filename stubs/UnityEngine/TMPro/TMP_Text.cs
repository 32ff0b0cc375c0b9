// Stand-in for TextMesh Pro's TMPro.TMP_Text (not the library): keeps its text and settings; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;
namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected FontStyles m_fontStyle;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] protected Vector4 m_margin;
        [SerializeField] protected VertexGradient m_fontColorGradient = new VertexGradient { topLeft = Color.white, topRight = Color.white, bottomLeft = Color.white, bottomRight = Color.white };
        public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }
        public TMP_FontAsset font { get { return m_fontAsset; } set { m_fontAsset = value; } }
        public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
        public FontStyles fontStyle { get { return m_fontStyle; } set { m_fontStyle = value; } }
        public TextAlignmentOptions alignment { get { return m_textAlignment; } set { m_textAlignment = value; } }
        public Vector4 margin { get { return m_margin; } set { m_margin = value; } }
        public VertexGradient colorGradient { get { return m_fontColorGradient; } set { m_fontColorGradient = value; } }
        [SerializeField] protected float m_lineSpacing;
        public float lineSpacing { get { return m_lineSpacing; } set { m_lineSpacing = value; } }
        public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
        // Masking only matters when drawn; nothing is drawn headless.
        public virtual void RecalculateMasking() { }
        /// <summary>
        /// Builds a new TMP_TextInfo on every read, from the text alone, unlike TextMesh Pro, which
        /// hands back one instance filled in by mesh generation.
        /// </summary>
        public TMP_TextInfo textInfo { get { return new TMP_TextInfo(m_text); } }

        public void SetText(string sourceText) { text = sourceText; }
        public void SetText(string sourceText, float arg0) { text = Format(sourceText, arg0); }
        public void SetText(string sourceText, float arg0, float arg1) { text = Format(sourceText, arg0, arg1); }
        public void SetText(string sourceText, float arg0, float arg1, float arg2) { text = Format(sourceText, arg0, arg1, arg2); }

        // TMP's format: {0} or {0:2} (the number after the colon is the count of decimals).
        static string Format(string format, params float[] args)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < format.Length; i++)
            {
                int close = format[i] == '{' ? format.IndexOf('}', i) : -1;
                if (close < 0) { sb.Append(format[i]); continue; }
                string[] spec = format.Substring(i + 1, close - i - 1).Split(':');
                int index, decimals = 0;
                if (!int.TryParse(spec[0], out index) || index >= args.Length) { sb.Append(format[i]); continue; }
                if (spec.Length > 1) int.TryParse(spec[1], out decimals);
                sb.Append(args[index].ToString("F" + decimals, System.Globalization.CultureInfo.InvariantCulture));
                i = close;
            }
            return sb.ToString();
        }
        /// <summary>
        /// A fixed guess of half the font size per character on the longest line, and one font size
        /// per line below, ignoring font, style, margin and lineSpacing, unlike TextMesh Pro, which
        /// measures glyphs.
        /// </summary>
        public virtual float preferredWidth { get { float w = 0; foreach (string l in m_text.Split('\n')) w = Mathf.Max(w, l.Length * m_fontSize * 0.5f); return w; } }
        public virtual float preferredHeight { get { return m_text.Split('\n').Length * m_fontSize; } }
        /// <summary>
        /// Does nothing, unlike TextMesh Pro, which rebuilds the mesh and textInfo here.
        /// </summary>
        public void ForceMeshUpdate() { }
    }
}
