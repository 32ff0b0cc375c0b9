using System.Collections.Generic;

namespace Solmevio.Utils
{
    /// <summary>
    /// Draws random items from a set; a draw that removes leaves the item out of later draws.
    /// </summary>
    public class OktRandom<T>
    {
        private readonly List<T> _items;

        public OktRandom(IEnumerable<T> items)
        {
            _items = new List<T>(items);
        }

        public T Next(bool bRemove)
        {
            int index = UnityEngine.Random.Range(0, _items.Count);
            T item = _items[index];
            if (bRemove)
            {
                _items.RemoveAt(index);
            }
            return item;
        }
    }
}
