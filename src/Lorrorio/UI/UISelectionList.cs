/*
 * Keeps the items it made and the last selected one; Replace clears first, so only the newest data
 * is shown. Clear raises OnItemDestroyed for each item before destroying it. Selection, by click
 * or by SelectItem, raises OnItemSelected with the item's data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Lorrorio.UI
{
    /// <summary>
    /// A list made from data: Replace makes one item from the item prefab under the list root for
    /// each value, hands the value to the item's data receivers, and reports the item selected.
    /// </summary>
    public class UISelectionList : MonoBehaviour
    {
        /// <summary>
        /// A concrete subclass, because UnityEvent&lt;T&gt; itself is abstract.
        /// </summary>
        public class ItemEvent : UnityEvent<UISelectionListItem> { }

        [SerializeField]
        private GameObject _itemPrefab;
        [SerializeField]
        private Transform _listRoot;

        private readonly List<UISelectionListItem> _items = new List<UISelectionListItem>();
        private UISelectionListItem _selected;
        private readonly SelectEvent _onItemSelected = new SelectEvent();
        private readonly ItemEvent _onItemDestroyed = new ItemEvent();

        public SelectEvent OnItemSelected { get { return _onItemSelected; } }

        public ItemEvent OnItemDestroyed { get { return _onItemDestroyed; } }

        /// <summary>
        /// Falls back to this object's own transform when no root is assigned.
        /// </summary>
        public Transform ListRoot { get { return _listRoot != null ? _listRoot : transform; } }

        public UICarousel Carousel { get { return GetComponent<UICarousel>(); } }

        public void Replace<T>(IEnumerable<T> data)
        {
            Clear();
            foreach (var value in data)
            {
                var itemObject = Instantiate(_itemPrefab, ListRoot, false);
                itemObject.SetActive(true);
                var item = itemObject.GetComponent<UISelectionListItem>() ?? itemObject.AddComponent<UISelectionListItem>();
                item.data = value;
                // The listener ignores its argument and goes through Select, so the list records
                // the selection too.
                item.onSelect.AddListener(_ => Select(item));
                // Only receivers typed for the same T get the value, and GetComponentsInChildren
                // skips inactive children by default.
                foreach (var receiver in itemObject.GetComponentsInChildren<IUISelectionListShowDataCallbackReceiver<T>>())
                {
                    receiver.ShowData(value);
                }
                _items.Add(item);
            }
        }

        public void Clear()
        {
            foreach (var item in _items)
            {
                // Raised before the destroy so that listeners still see the item; Destroy itself
                // takes effect at the end of the frame.
                _onItemDestroyed.Invoke(item);
                if (item != null)
                {
                    Destroy(item.gameObject);
                }
            }
            _items.Clear();
            _selected = null;
        }

        public List<UISelectionListItem> GetItems()
        {
            // Returns a copy, so callers cannot change the list this class keeps.
            return new List<UISelectionListItem>(_items);
        }

        public GameObject GetItem(object data)
        {
            // Compares with object.Equals, so boxed values match by value; the first match wins,
            // and the result is null when nothing matches.
            var item = _items.Find(x => Equals(x.data, data));
            return item != null ? item.gameObject : null;
        }

        public Transform GetSelectedItem()
        {
            return _selected != null ? _selected.transform : null;
        }

        public void SelectItem(object data)
        {
            var item = _items.Find(x => Equals(x.data, data));
            // Data with no matching item leaves the current selection as it was.
            if (item != null)
            {
                Select(item);
            }
        }

        /// <summary>
        /// Hides the items shown now; the next Replace shows its own.
        /// </summary>
        public void Hide()
        {
            foreach (var item in _items)
            {
                if (item != null)
                {
                    item.gameObject.SetActive(false);
                }
            }
        }

        private void Select(UISelectionListItem item)
        {
            _selected = item;
            _onItemSelected.Invoke(item.data);
        }
    }
}
