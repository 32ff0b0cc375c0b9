// Stand-in for Unity's UnityEngine.Material (not the engine): keeps the values set on it.
using System.Collections.Generic;
namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        public Material(Material source) { if (source != null) { m_Values = new Dictionary<string, object>(source.m_Values); mainTexture = source.mainTexture; shader = source.shader; name = source.name; } }
        public Texture mainTexture { get; set; }
        public Shader shader { get; set; }
        // Whether the shader has the property: headless, whether a value was set for it.
        public bool HasProperty(string n) { return m_Values.ContainsKey(n); }
        public void SetVector(string n, Vector4 value) { m_Values[n] = value; }
        public Vector4 GetVector(string n) { object v; return m_Values.TryGetValue(n, out v) ? (Vector4)v : Vector4.zero; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string n, Color value) { m_Values[n] = value; }
        public Color GetColor(string n) { object v; return m_Values.TryGetValue(n, out v) ? (Color)v : Color.white; }
        public void SetFloat(string n, float value) { m_Values[n] = value; }
        public float GetFloat(string n) { object v; return m_Values.TryGetValue(n, out v) ? (float)v : 0f; }
    }
}
