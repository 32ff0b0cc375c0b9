namespace Lorrorio.Unity.PresentationManager
{
    /// <summary>
    /// How RelativeTarget.SetPath reads a path: from the state that asks, or from the top of the
    /// stack.
    /// </summary>
    public enum PathReferenceMode
    {
        Relative,
        FromTopOfStack,
    }
}
