/*
 * Loads two serialized DBs in Initialize, one of activity log entries and one of widget entities,
 * and indexes each by Id in its own dictionary. The lookups read those dictionaries, so they
 * return nothing useful until Initialize has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using PRIDEREN.Service;
using PRIDEREN.Data;

namespace PRIDEREN.Data
{
    public class ActivityLogDatabase : MonoBehaviour, IActivityLogDatabase
    {
        readonly Dictionary<string, Entity> _entries = new Dictionary<string, Entity>();
        readonly Dictionary<string, Entity> _activityLog = new Dictionary<string, Entity>();

        public bool Initialized { get; private set; }

        public IEnumerator<IServiceRequestStatus> Initialize()
        {
            // Dictionary.Add throws on a repeated Id, so ids must be unique within each file, and
            // a second Initialize call would throw as well.
            DB db = Export.SerializationFrontEnd.Accept<DB>(ResourcePaths.ActivityLogEntries);
            db.Init();
            for (int i = 0; i < db.Entities.Count; i++)
            {
                _entries.Add(db.Entities[i].Id, db.Entities[i]);
            }
            DB dbActivityLog = Export.SerializationFrontEnd.Accept<DB>(ResourcePaths.ActivityLogWidgets);
            dbActivityLog.Init();
            for (int i = 0; i < dbActivityLog.Entities.Count; i++)
            {
                _activityLog.Add(dbActivityLog.Entities[i].Id, dbActivityLog.Entities[i]);
            }
            Initialized = true;
            yield return ServiceRequestStatus.Success;
        }

        public List<Entity> GetActivityLogEntries()
        {
            // Returns a new list, so a caller that changes it leaves the stored entries unchanged.
            return new List<Entity>(_entries.Values);
        }

        public Entity GetStaticActivityLog()
        {
            // Returns the value of the first dictionary entry, and throws
            // InvalidOperationException when no widget entities were loaded.
            return _activityLog.First().Value;
        }

        public Entity GetActivityLogEntry(string id)
        {
            Entity entry = null;
            if (!_entries.TryGetValue(id, out entry))
                return null;
            return entry;
        }

        /// <summary>
        /// Leaves both dictionaries and Initialized as they are.
        /// </summary>
        public void Reset()
        {
        }
    }
}
