/*
 * Transition stages; Length comes last and equals the stage count, 3.
 */
namespace Lorrorio.Unity.PresentationManager
{
    public enum PresentationTransitionStep
    {
        Init,
        StateResolved,
        Done,
        Length,
    }
}
