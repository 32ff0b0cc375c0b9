using System;

namespace Lorrorio.Unity.Debugger
{
	/// <summary>
	/// Command line interface
	/// 
	/// (!!) The methods of this class are obsolete, use the CLI class instead of CommandLine
	/// </summary>
	public class CommandLine
	{
		/// <summary>
		/// Kept only so older call sites still compile; it simply forwards to CLI.
		/// </summary>
		public CommandLine() { }

		[Obsolete("Use CLI.RegisterCommand")]
		public static void RegisterCommand(string command, CLI.CommandDelegate function, string help = "")
		{
			CLI.RegisterCommand(command, function, help);
		}

		[Obsolete("Use CLI.UnregisterCommand")]
		public static void UnregisterCommand(string command)
		{
			CLI.UnregisterCommand(command);
		}
	}
}
