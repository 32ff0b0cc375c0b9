namespace Lorrorio.Unity.PresentationManager
{
    /// <summary>
    /// Relative steps of a state path, as RelativeTarget.SetPath reads them.
    /// </summary>
    public static class RelPath
    {
        /// One step back, to the parent of the state that sets the path.
        public const string Parent = "..";
    }
}
