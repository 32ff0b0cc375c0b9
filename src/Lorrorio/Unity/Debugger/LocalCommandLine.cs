namespace Lorrorio.Unity.Debugger
{
	/// <summary>
	/// Base class for a local command line implementation
	/// </summary>
	public class LocalCommandLine : CommandLineBase
	{
		/// <summary>
		/// Sends each history-tracked line straight to CLI.Execute in this process.
		/// </summary>
		public LocalCommandLine() { }

		protected override void OnExecute(string arguments)
		{
			CLI.Execute(arguments);
		}
	}
}
