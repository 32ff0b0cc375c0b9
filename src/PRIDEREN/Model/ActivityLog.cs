using PRIDEREN.Data;
using System.Collections.Generic;

namespace PRIDEREN.Model
{
	public class ActivityLog
	{
		public ActivityLog()
		{
		}

		/// <summary>
		/// Keeps the caller's list itself, so later changes to either side are shared; the default
		/// constructor leaves Entries null.
		/// </summary>
		public ActivityLog(List<Entity> entries)
		{
			_entries = entries;
		}

		public ActivityLog(params Entity[] entries)
		{
			// Copies the arguments into a new list.
			_entries = new List<Entity>(entries);
		}

		private List<Entity> _entries;
		public List<Entity> Entries
		{
			get { return _entries; }
			set { _entries = value; }
		}
	}
}
