/*
 * MonoBehaviour that keeps a list of string tags with set-like Add (duplicates are skipped),
 * Remove and Has. _tagList is never created here, so TagList must be assigned before any other
 * member is used.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;

[DebuggerDisplay("{DebuggerDisplay}")]
public class Tags : MonoBehaviour
{
    private List<string> _tagList;

    public List<string> TagList
    {
        get { return _tagList; }
        set { _tagList = value; }
    }

    public void Add(string sTag)
    {
        if (!_tagList.Contains(sTag))
        {
            _tagList.Add(sTag);
        }
    }

    public void Remove(string sTag)
    {
        _tagList.Remove(sTag);
    }

    public bool Has(string sTag)
    {
        return _tagList.Contains(sTag);
    }

    public string DebuggerDisplay
    {
        // Doubled braces print literal braces, giving output such as "Deck; Tags={a, b}".
        get { return string.Format("{0}; Tags={{{1}}}", this.name, string.Join(", ", _tagList.ToArray())); }
    }
}
