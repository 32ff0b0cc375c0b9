using System;
using System.Text.RegularExpressions;

namespace Solmevio.Localization
{
    /// <summary>
    /// A tag in localized text that is replaced by a callback's result. In the pattern, "=N" stands
    /// for the tag's parameter ("&lt;card=N&gt;" matches "&lt;card=Bolt&gt;" and hands "Bolt" to
    /// the callback); a pattern without it is matched as written.
    /// </summary>
    public class DynamicTag
    {
        public string m_sName;
        private readonly Regex _regex;
        private readonly Func<string, string> _function;

        public DynamicTag(string sName, string sPattern, Func<string> pFunction)
            : this(sName, sPattern, _ => pFunction())
        {
        }

        public DynamicTag(string sName, string sPattern, Func<string, string> pFunction)
        {
            m_sName = sName;
            _function = pFunction;
            int index = sPattern.IndexOf("=N", StringComparison.Ordinal);
            _regex = index < 0
                ? new Regex(Regex.Escape(sPattern))
                : new Regex(Regex.Escape(sPattern.Substring(0, index + 1)) + "(.*?)" + Regex.Escape(sPattern.Substring(index + 2)));
        }

        public bool Matches(string sText)
        {
            return _regex.IsMatch(sText);
        }

        public string Replace(string sText)
        {
            return _regex.Replace(sText, m => _function(m.Groups.Count > 1 ? m.Groups[1].Value : m.Value));
        }
    }
}
