// Stand-in for Unity's UnityEngine.Material (not the engine): keeps the values set on it.
using System.Collections.Generic;
namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        public Material(Material source) { if (source != null) { m_Values = new Dictionary<string, object>(source.m_Values); mainTexture = source.mainTexture; name = source.name; } }
        public Texture mainTexture { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string n, Color value) { m_Values[n] = value; }
        public Color GetColor(string n) { object v; return m_Values.TryGetValue(n, out v) ? (Color)v : Color.white; }
        public void SetFloat(string n, float value) { m_Values[n] = value; }
        public float GetFloat(string n) { object v; return m_Values.TryGetValue(n, out v) ? (float)v : 0f; }
    }
}
