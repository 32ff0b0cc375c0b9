using System.Collections.Generic;

namespace Lorrorio.Unity.Debugger
{
    /// <summary>
    /// A command line: runs a typed line and keeps the lines typed before.
    /// </summary>
    public interface ICommandLine
    {
        List<string> History { get; }
        List<string> Commands { get; }
        void Execute(string arguments);
    }
}
