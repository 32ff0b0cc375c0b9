/*
 * Tags a method or property, possibly several times, with a slash-separated panel path and the
 * command text that CommandPanel stores under it.
 */
using System;

namespace Lorrorio.Unity.Debugger
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
	public class CommandButtonAttribute : Attribute
	{
		public CommandButtonAttribute(string path, string arguments)
		{
			Path = path;
			Arguments = arguments;
		}

		public string Path { get; private set; }
		public string Arguments { get; private set; }
	}
}
