using UnityEngine;

namespace Lorrorio.Unity.Debugger
{
    /// <summary>
    /// The debugger's panel of command buttons.
    /// </summary>
    public class GUIButtons : GUIScrollWindowBase
    {
    }
}
