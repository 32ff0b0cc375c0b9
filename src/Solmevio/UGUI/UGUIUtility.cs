using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace Solmevio.UGUI
{
    /// <summary>
    /// Locks the UI's input under named reasons: while any reason holds, the event system takes no
    /// input.
    /// </summary>
    public static class UGUIUtility
    {
        private static readonly HashSet<string> _locks = new HashSet<string>();

        public static void InputLock(string reason)
        {
            _locks.Add(reason);
            Apply();
        }

        public static void InputUnlock(string reason)
        {
            _locks.Remove(reason);
            Apply();
        }

        public static bool IsInputLocked(string reason)
        {
            return _locks.Contains(reason);
        }

        // The event system the locks act on: once disabled it is no longer EventSystem.current, and the last unlock enables it again.
        private static EventSystem _eventSystem;

        private static void Apply()
        {
            if (EventSystem.current != null)
            {
                _eventSystem = EventSystem.current;
            }
            if (_eventSystem != null)
            {
                _eventSystem.enabled = _locks.Count == 0;
            }
        }
    }
}
