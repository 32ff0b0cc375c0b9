// Stand-in for TextMesh Pro's TMPro.TMP_LinkInfo (not the library): one <link="id">text</link> of a text.
namespace TMPro
{
    public struct TMP_LinkInfo
    {
        internal string m_Id, m_Text;
        public string GetLinkID() { return m_Id; }
        public string GetLinkText() { return m_Text; }
    }
}
