// Stand-in for TextMesh Pro's TMPro.TMP_TextInfo (not the library): the links parsed from a text's <link> tags.
using System.Collections.Generic;
using System.Text.RegularExpressions;
namespace TMPro
{
    public class TMP_TextInfo
    {
        public TMP_LinkInfo[] linkInfo;
        public int linkCount;
        internal TMP_TextInfo(string text)
        {
            var links = new List<TMP_LinkInfo>();
            foreach (Match m in Regex.Matches(text ?? "", "<link=\"?([^\">]*)\"?>(.*?)</link>", RegexOptions.Singleline))
                links.Add(new TMP_LinkInfo { m_Id = m.Groups[1].Value, m_Text = m.Groups[2].Value });
            linkInfo = links.ToArray();
            linkCount = linkInfo.Length;
        }
    }
}
