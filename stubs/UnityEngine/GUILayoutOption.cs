// Stand-in for Unity's UnityEngine.GUILayoutOption (not the engine): a size option of a GUILayout control.
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal readonly string m_Kind; internal readonly object m_Value;
        internal GUILayoutOption(string kind, object value) { m_Kind = kind; m_Value = value; }
    }
}
