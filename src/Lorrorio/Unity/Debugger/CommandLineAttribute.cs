/*
 * Attributes that CLI scans to create commands: CLICommandAttribute names a method, and
 * CLIPropertyAttribute names a property's get and set commands. The get-only and set-only
 * subclasses pass an empty name for the other side and override HasGetter or HasSetter, which CLI
 * checks before registering that side. Of the obsolete attributes, only CommandLineAttribute still
 * has an effect, because it derives from CLICommandAttribute; the others store nothing.
 */
using System;

namespace Lorrorio.Unity.Debugger
{
	[AttributeUsage(AttributeTargets.Method)]
	public class CLICommandAttribute : Attribute
	{
		/// <summary>
		/// The name is lower-cased at registration; with empty help, the 'help' listing shows the
		/// bare name without a description.
		/// </summary>
		public CLICommandAttribute(string name, string help = "")
		{
			Name = name;
			Help = help;
		}

		public string Name { get; private set; }
        public string Help { get; private set; }
	}

    /// <summary>
    /// Custom attribute that will register get / set commands for properties
    /// 
    /// Use CLIGetPropertyAttribute / CLISetPropertyAttribute if you only want one of the getter or setter
    /// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class CLIPropertyAttribute : Attribute
	{
		/// <summary>
		/// Empty help strings make CLI fall back to 'Prints out the value of X' and 'Sets the value
		/// of X'. The two invocation names must differ, or CLI skips the property.
		/// </summary>
		public CLIPropertyAttribute(string getInvocation, string setInvocation, string getterHelp = "", string setterHelp = "")
		{
			GetInvocation = getInvocation;
			SetInvocation = setInvocation;
			GetterHelp = getterHelp;
			SetterHelp = setterHelp;
		}
		
		public string GetInvocation { get; private set; }
		public string SetInvocation { get; private set; }
		public string GetterHelp { get; private set; }
		public string SetterHelp { get; private set; }
		
		public virtual bool HasGetter { get { return true; } }
		public virtual bool HasSetter { get { return true; } }
	}
	
	/// <summary>
    /// Custom attribute that will register a get command for a property
    /// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class CLIGetPropertyAttribute : CLIPropertyAttribute
	{
		public CLIGetPropertyAttribute(string invocation, string getterHelp = "") : base(invocation, string.Empty, getterHelp, string.Empty) {}
		
		/// <summary>
		/// Makes CLI skip setter registration and the equal-name check, so the empty SetInvocation
		/// is never used.
		/// </summary>
		public override bool HasSetter { get { return false; } }
	}
	
	/// <summary>
    /// Custom attribute that will register a set command for a property
    /// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class CLISetPropertyAttribute : CLIPropertyAttribute
	{
		public CLISetPropertyAttribute(string invocation, string setterHelp = "") : base(string.Empty, invocation, string.Empty, setterHelp) {}

		public override bool HasGetter { get { return false; } }
	}
	
	#region Deprecated attributes
	
	/// <summary>
	/// The constructor discards its arguments and CLI never looks for this type, so tagged
	/// properties get no command.
	/// </summary>
	[Obsolete("'BoolPropertyCommandLineAttribute' not supported anymore. Use 'CLISetPropertyAttribute' instead")]
	[AttributeUsage(AttributeTargets.Property)]
	public class BoolPropertyCommandLineAttribute : Attribute
    {
		public BoolPropertyCommandLineAttribute(string invocation, string help = "")
        {
        }
    }

	[Obsolete("'ConsolePropertyAttribute' not supported anymore. Use 'CLIPropertyAttribute' instead")]
	[AttributeUsage(AttributeTargets.Property)]
	public class ConsolePropertyAttribute : Attribute
    {
		public ConsolePropertyAttribute(string invocation, string prefix, string help = "")
        {
        }
    }

	[Obsolete("'PrintPropertyAttribute' not supported anymore. Use 'CLIGetPropertyAttribute' instead")]
	[AttributeUsage(AttributeTargets.Property)]
	public class PrintPropertyAttribute : Attribute
    {
		public PrintPropertyAttribute(string invocation, string prefix, string help = "")
        {
        }
    }

	[Obsolete("'CommandLineAttribute' has been renamed. Use 'CLICommandAttribute' instead")]
	[AttributeUsage(AttributeTargets.Method)]
	public class CommandLineAttribute : CLICommandAttribute
	{
		public CommandLineAttribute(string name, string help = "") : base(name, help) {}
	}
	
	#endregion
}
