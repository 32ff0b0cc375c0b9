/*
 * Keeps a command history shared by all instances, then passes each non-empty line to the
 * subclass's OnExecute. A line equal to the previous entry is not stored again, but it still runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lorrorio.Unity.Debugger
{
	/// <summary>
	/// Base class for a command line implementation
	/// </summary>
	public abstract class CommandLineBase : ICommandLine
	{
		public const int kMaxHistoryEntries = 100;
		
		private static List<string> _history = new List<string>();

		public List<string> History { get { return _history; } }
        public virtual List<string> Commands { get { return CLI.Commands; } }

		protected CommandLineBase() { }

		public void Execute(string arguments)
		{
			// Maintain history
			if (!String.IsNullOrEmpty(arguments))
			{
				if (_history.Count <= 0
					|| (String.Compare(arguments, _history[_history.Count - 1]) != 0))
				{
					if (_history.Count >= kMaxHistoryEntries)
					{
						// At 100 entries this removes 100 - 100 + 1 = 1 oldest entry, so after the
						// add the history holds 100 again.
						_history.RemoveRange(0, _history.Count - kMaxHistoryEntries + 1);
					}
					_history.Add(arguments);
				}
				
				OnExecute(arguments);
			}
		}

		protected abstract void OnExecute(string arguments);
	}
}
