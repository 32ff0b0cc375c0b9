using System.Diagnostics;

namespace PRIDEREN
{
    /// <summary>
    /// Profiling state markers. Is only enabled in DEBUG mode.
    /// </summary>
    public static class ProfilerManager
    {
        [Conditional("DEBUG")]
        public static void FlagEnterState(string state)
        {
        }

        [Conditional("DEBUG")]
        public static void FlagExitState(string state)
        {
        }
    }
}
