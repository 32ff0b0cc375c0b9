using Lorrorio.Core;

namespace Solmevio.Utils
{
    /// <summary>
    /// Base of views whose serialized references the editor fills from the children's names; the
    /// scene's wiring holds them at run time. Fields marked IgnoreAutoReference are left as set.
    /// </summary>
    public class AutoReferenceMonoBehaviour : CoreMonoBehaviour
    {
    }
}
