using System.Collections.Generic;

namespace Lorrorio.Unity.PresentationManager
{
    /// <summary>
    /// Where a presentation goes next: a path of states and a name.
    /// </summary>
    public interface ITarget
    {
        string Name { get; }
        IList<PathElement> NewStates { get; }
    }
}
