/*
 * Steps of a presentation; Length comes last and equals the real step count, 7.
 */
namespace Lorrorio.Unity.PresentationManager
{
    public enum PresentationStep
    {
        Cache,
        Preload,
        Resolve,
        CheckTransition,
        GainFocus,
        LoseFocus,
        Exit,
        Length,
    }
}
