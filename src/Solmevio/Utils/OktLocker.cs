using System.Collections.Generic;

namespace Solmevio.Utils
{
    /// <summary>
    /// A lock held under keys: locked while any key holds it. Each Lock adds one hold on its key;
    /// Unlock drops one hold, or all of the key's holds.
    /// </summary>
    public class OktLocker
    {
        private readonly Dictionary<string, int> _holds = new Dictionary<string, int>();

        public IEnumerable<string> Keys { get { return _holds.Keys; } }

        public void Lock(string key)
        {
            int count;
            _holds.TryGetValue(key, out count);
            _holds[key] = count + 1;
        }

        public void Unlock(string key, bool bAllHolds = true)
        {
            int count;
            if (key == null || !_holds.TryGetValue(key, out count))
            {
                return;
            }
            if (bAllHolds || count <= 1)
            {
                _holds.Remove(key);
            }
            else
            {
                _holds[key] = count - 1;
            }
        }

        public void UnlockAll()
        {
            _holds.Clear();
        }

        public bool IsLocked()
        {
            return _holds.Count > 0;
        }
    }
}
