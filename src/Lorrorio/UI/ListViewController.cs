namespace Lorrorio.UI
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.Events;
	using UnityEngine.UI;

	/// <summary>
	/// Virtualised vertical list. Only enough row instances for the viewport plus two are created,
	/// and they are repositioned and refilled as the content scrolls. Every row shares the prefab's
	/// height.
	/// </summary>
	[DisallowMultipleComponent]
	public abstract class ListViewController<T> : MonoBehaviour, IListViewController
	{
		public RectTransform _viewport; // The rect transform that imitates the viewport hole used to show the list

		public RectTransform _content; // The rect transform that holds all the content

		public GameObject _itemPrefab; // The prefab that will be shown on the viewport

		protected RectTransform _itemPrefabTransform = null; // Cached transform of the element

		public GameObject _noItemPrefab; // The prefab that will be shown when the list is empty


		/// <summary>
		///  The event that will be fired when an item is clicked
		/// </summary>
		[Serializable]
		public class OnItemClickedEvent : UnityEvent<T, int> { };

		/// <summary>
		///  The event that will be fired when an item is clicked, @see OnItemClickedEvent
		/// </summary>
		public OnItemClickedEvent OnClick = new OnItemClickedEvent();

		/// <summary>
		/// The custom data to pass through the list
		/// </summary>
		[SerializeField]
		private UnityEngine.Object[] _customData = new UnityEngine.Object[] { };

		/// <summary>
		///  Internal list of all the data
		/// </summary>
		protected List<T> _data = new List<T>(); // Internal list of all the data

		/// <summary>
		///  Internal structure to hold information for the calculation of the rectangle bounds
		/// </summary>
		protected struct Range // Internal structure to hold information for the calculation of the rectangle bounds
		{
			/// <summary>
			/// First and last data index shown, both inclusive.
			/// </summary>
			public int firstIndex;
			public int secondIndex;
		};

		/// <summary>
		///  Internal list of all the instances of the prefab
		/// </summary>
		private List<GameObject> _child = new List<GameObject>(); // Internal list of all the instances of the prefab

		/// <summary>
		///  Keeps track of the last selected item, -1 meaning no item is selected
		/// </summary>
		private int _lastSelectedIndex = -1;


		public UnityEngine.Object[] CustomData
		{
			get
			{
				return _customData;
			}

			protected set
			{
				_customData = value;
			}
		}

		public bool HasItemPrefab
		{
			get
			{
				return _itemPrefab != null;
			}
		}

		/// <summary>
		///  This variable holds the height of a single item element.
		/// </summary>
		private float ItemHeight { get; set; }

		/// <summary>
		/// Checks the wiring before use; any failure disables the component in OnEnable.
		/// </summary>
		private bool CheckResources()
		{
			if (_viewport == null)
			{
				Debug.LogError("The RectTransform of the viewport of the list must be setup.");
				return false;
			}

			// Added only once, so clicks on the viewport that no row handles clear the selection
			// without stacking listeners on each enable.
			if (_viewport.GetComponent<ListViewUnselect>() == null)
			{
				ListViewUnselect unselect = _viewport.gameObject.AddComponent<ListViewUnselect>();
				unselect._OnClick.AddListener(ClearSelection);
			}

			if (_content == null)
			{
				Debug.LogError("The RectTransform of the _content of the list must be setup.");
				return false;
			}

			// The viewport must be among the content's ancestors, inactive ones included.
			if (Array.Find(_content.GetComponentsInParent<RectTransform>(true), (RectTransform item) => item == _viewport) == null)
			{
				Debug.LogError("The _content needs to be a child of _viewport.");
				return false;
			}

			if (HasItemPrefab)
			{
				ListViewItemBase item = _itemPrefab.GetComponent<ListViewItemBase>();
				if (item == null)
				{
					Debug.LogError("The list item prefab must contain a UGUIListItem component at its base.");
					return false;
				}

				// Row height is cached here for layout, while the visible range and instance count
				// read the prefab again.
				ItemHeight = item.ItemHeight;
			}
			else
			{
				Debug.LogError("The list item prefab must be set in order to use the list.");
				return false;
			}

			return true;
		}

		public void OnEnable()
		{
			if (!CheckResources())
				enabled = false;
		}

		public void SetData(T data)
		{
			// Replacing the data drops the selection.
			_lastSelectedIndex = -1;

			_data.Clear();
			AddData(data);
		}

		public void SetRangeData(List<T> range)
		{
			_lastSelectedIndex = -1;

			_data.Clear();
			AddRangeData(range);
		}

		public void AddData(T data)
		{
			// Null items are ignored, but the list is still redrawn.
			if (data != null)
			{
				_data.Add(data);
				// A count above 1 means the item was appended to existing data; the first item
				// counts as fresh data.
				OnDataChanged(_data.Count > 1);
			}

			ResetList();
		}

		public void AddRangeData(List<T> range)
		{
			bool dataWasAdded = false;
			if (range != null && range.Count > 0)
			{
				_data.AddRange(range);
				// The counts differ only if data was already present, meaning the range was
				// appended.
				dataWasAdded = _data.Count != range.Count;
			}

			// Called with false even when nothing was added, so subclasses reset their per-item
			// state.
			OnDataChanged(dataWasAdded);
			ResetList();
		}

		protected virtual void OnDataChanged(bool dataWasAdded)
		{
			
		}

		private void ResetList()
		{
			UpdateList();
		}

		public int NumberOfElements
		{
			get
			{
				return _data.Count;
			}
		}

		protected T GetDataAtIndex(int index) { return _data[index]; }

		private void InstantiatePrefabItems()
		{
			// Content height covers all the data so scrolling spans the full list; for example, 50
			// items of 80 units give 4000.
			_content.SetHeight(NumberOfElements * ItemHeight);

			// Never more instances than data items.
			int numberOfInstances = Mathf.Min(FindMaxInstances(), NumberOfElements);

			if (_child.Count > numberOfInstances)
			{
				// Surplus instances are destroyed from the end.
				while (_child.Count > numberOfInstances)
				{
					GameObject item = _child[_child.Count - 1];
					_child.Remove(item);
					Destroy(item);
				}
			}
			else if (_child.Count < numberOfInstances)
			{
				while (_child.Count < numberOfInstances)
				{
					GameObject item = Instantiate<GameObject>(_itemPrefab);
					ListViewItemBase listViewItem = item.GetComponent<ListViewItemBase>();
					listViewItem.Selected = false;
					listViewItem.Controller = this;

					RectTransform itemTransform = item.transform as RectTransform;
					itemTransform.SetParent(_content);

					itemTransform.SetWidth(_content.GetWidth());
					itemTransform.SetDefaultScale();

					Vector3 v = itemTransform.localPosition;
					// z is forced to 0 so the instance stays on the canvas plane after
					// reparenting.
					v.z = 0;
					itemTransform.localPosition = v;

					_child.Add(item);
				}
			}

			// The empty placeholder is created once while the list is empty and destroyed when
			// data returns.
			if (numberOfInstances == 0)
			{
				if (_noItemPrefab != null && _noItemChild == null)
				{
					_noItemChild = Instantiate<GameObject>(_noItemPrefab);
					RectTransform itemTransform = _noItemChild.transform as RectTransform;
					itemTransform.SetParent(_content);

					itemTransform.SetWidth(_content.GetWidth());
					itemTransform.SetDefaultScale();

					Vector3 v = itemTransform.localPosition;
					v.z = 0;
					itemTransform.localPosition = v;
					itemTransform.SetLeftTopPosition(Vector2.zero);
				}
			}
			else if (_noItemChild != null)
			{
				Destroy(_noItemChild);
			}
		}

		private GameObject _noItemChild;

		/// <summary>
		///  Updates the list, specifically the first element and the content size in this order.
		/// </summary>
		public void UpdateList()
		{
			InstantiatePrefabItems();
			AssignVirtualElements();
		}

		private void AssignVirtualElements()
		{
			Range range = GetShownElements();

			// Rows are stacked downward starting from the first visible index, so y positions are
			// negative.
			float topElementPosition = range.firstIndex * ItemHeight;

			// Iterate through all elements
			for (int i = 0; i < _child.Count; ++i)
			{
				// Check if the elements should be shown, based on the number of elements
				RectTransform itemTransform = _child[i].transform as RectTransform;
				// For example, with firstIndex 3 and height 100, child 0 sits at -300 and child 1
				// at -400.
				float posY = -(((i) * ItemHeight) + topElementPosition);
				
				itemTransform.SetLeftTopPosition(new Vector2(0f, posY));
				itemTransform.SetWidth(_content.GetWidth());
				// Children past the visible range or below the content bottom are hidden.
				itemTransform.gameObject.SetActive(posY > -(NumberOfElements * ItemHeight)
					&& range.secondIndex - range.firstIndex + 1 > i);
			}

			// Child i - firstIndex carries data index i, so secondIndex - firstIndex must stay
			// below _child.Count.
			for (int i = range.firstIndex; i <= range.secondIndex; ++i)
			{
				AssignBase(_child[i - range.firstIndex].GetComponent<ListViewItemBase>(), i);
			}
		}

		private void AssignBase(ListViewItemBase item, int index)
		{
			item.Index = index;
			// Selection is tracked by data index, so it follows the data while instances are
			// recycled.
			item.Selected = _lastSelectedIndex == index;
			Assign(item, index);
		}

		protected virtual void Assign(ListViewItemBase item, int index)
		{

		}

		/// <summary>
		///  Calculates the range of the elements that need to be shown based on the viewport window
		/// </summary>
		/// <returns>Indexes representing the first and second index to be shown.</returns>
		protected Range GetShownElements()
		{
			// Content y grows as the list scrolls up; for example, y 250, viewport 400 and height
			// 100 give indices 2 to 6, clamped to the last item.
			float contentPosition = _content.localPosition.y;
			float height = _viewport.GetHeight();

			ListViewItemBase item = _itemPrefab.GetComponent<ListViewItemBase>();

			Range range = new Range()
			{
				firstIndex = Mathf.Max(Mathf.FloorToInt(contentPosition / item.ItemHeight), 0),
				secondIndex = Mathf.Min(Mathf.FloorToInt((contentPosition + height) / item.ItemHeight), NumberOfElements - 1)
			};
			return range;
		}

		/// <summary>
		///  Based on the item height we find the number of items that can be allocated in the _viewport
		/// </summary>
		/// <returns>The number of items that can be fit into the _viewport with few intances off-screen when scrolling.</returns>
		private int FindMaxInstances()
		{
			// Two extra instances cover rows that are partly visible at the top and bottom while
			// scrolling; for example, viewport 400 and item 100 give 6.
			ListViewItemBase item = _itemPrefab.GetComponent<ListViewItemBase>();
			float itemHeight = item.ItemHeight;
			return Mathf.Max(Mathf.FloorToInt(_viewport.GetHeight() / itemHeight) + 2, 0);
		}

		/// <summary>
		///  Handler for receiving the clicked event from an item that is instantiated.
		/// </summary>
		public void OnItemClicked(ListViewItemBase item, PointerEventData eventData)
		{
			item.Selected = true;
			_lastSelectedIndex = item.Index;
			// Reassigning refreshes Selected on every visible row, so the previously selected row
			// is cleared.
			AssignVirtualElements();

			if (OnClick != null)
				OnClick.Invoke(GetDataAtIndex(item.Index), item.Index);
		}

		public void ClearSelection()
		{
			_lastSelectedIndex = -1;
			UpdateList();
		}
	}
}
