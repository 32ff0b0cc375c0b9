namespace Lorrorio.Unity.Variables
{
    /// <summary>
    /// Builds a path of state names for RunSubPresentation.Run.
    /// </summary>
    public static class DataTarget
    {
        public static string[] Path(params string[] states)
        {
            return states;
        }
    }
}
