/*
 * Keeps an ordered list of data values and shows them through a small set of recycled item objects
 * that slide along one virtual scroll axis. Data edits, selection changes, navigation calls and
 * pointer drags only change state and call Invalidate. LateUpdate then moves the scroll position
 * (snap, inertia or elastic return from a border) and, while invalidated, runs UpdateController.
 * UpdateController recomputes the visible index window, rotates, creates or pools item objects,
 * places them and binds data to them. Positions are in virtual units, where one item step is
 * ItemSizeDelta, so a fractional index is position / ItemSizeDelta. Awake must run before any data
 * call, and Start creates the hidden template that every size calculation measures.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GALROTEC.Flow
{
	public abstract class UIContainer<TData, TItem> : UIContainerBase, IContainer, IBeginDragHandler, IDragHandler, IEndDragHandler,
		IInitializePotentialDragHandler where TItem : ItemBase
	{
		/// <summary>
		/// Extra instances added to the count that fits the viewport, so that partly visible items
		/// at both edges still have an object; if 3 items fit, 3 + 2 = 5 are used.
		/// </summary>
		private const int kPartialElements = 2;

		[SerializeField]
		private TItem _prefab;
		[SerializeField]
		private GameObject _noItemPrefab;

		// Pooling
		[Delayed, SerializeField]
		private int _maxPooledElements = 10;
		/// <summary>
		/// When false, pooled objects are hidden from the hierarchy view as well as deactivated.
		/// </summary>
		[SerializeField, Header("Pooling Settings")]
		private bool _showPooledElements = false;
		/// <summary>
		/// Controls only the logging; surplus objects are destroyed whether or not this is set.
		/// </summary>
		[SerializeField]
		private bool _warnOnMaxReached = false;

		private string kErrorPrefix = string.Format("[Lorrorio.Flow.UIContainer<{0}, {1}>]", typeof(TData).Name, typeof(TItem).Name);
		
		/// <summary>
		/// Display order of the data; a position in this list is the Index given to an item.
		/// </summary>
		private List<TData> _data;
		/// <summary>
		/// Used for duplicate checks only; _data keeps the order.
		/// </summary>
		private HashSet<TData> _dataSet;
		/// <summary>
		/// Live item objects in slot order; slot i shows data index VisibleElements.FirstIndex + i.
		/// </summary>
		private List<TItem> _virtualElements;
		/// <summary>
		/// Deactivated item objects kept for reuse, capped at _maxPooledElements.
		/// </summary>
		private Stack<GameObject> _pooledVirtualElements;
		/// <summary>
		/// Holds data values rather than indices, so the selection follows its items through Sort
		/// and removals.
		/// </summary>
		private List<TData> _selectedData;
		private GameObject _noItem;
		/// <summary>
		/// Hidden instance of the prefab that is only measured, never bound to data.
		/// </summary>
		private TItem _template;

		/// <summary>
		/// Total scroll length, ItemSizeDelta * Count.
		/// </summary>
		private float _virtualSpace;
		/// <summary>
		/// Current scroll position; 0 puts the first item at the start.
		/// </summary>
		private float _currentPositionInVirtualSpace;
		/// <summary>
		/// Position at the end of the previous LateUpdate, used to estimate drag velocity.
		/// </summary>
		private float _lastPositionInVirtualSpace;

		/// <summary>
		/// Makes LateUpdate ease toward _targetPosition even in drag modes that do not snap by
		/// themselves.
		/// </summary>
		private bool _forceGoToTarget = false;
		/// <summary>
		/// Last index reported through OnIndexChanged, so the event fires only when the index
		/// changes.
		/// </summary>
		private int _lastIndex = 0;

		// Input
		private Vector2 _initialPointerLocalCursor = Vector2.zero;
		private Vector2 _lastPointerLocalCursor = Vector2.zero;
		/// <summary>
		/// Drag offsets are applied to this start value instead of being summed frame by frame.
		/// </summary>
		private float _currentPositionBeginDrag = 0f;
		private bool _dragging = false;
		/// <summary>
		/// Virtual units per second; positive values move toward higher indices.
		/// </summary>
		private float _velocity = 0f;
		private Vector2 _lastDelta = Vector2.zero;
		private float _targetPosition = 0f;

		protected UIContainer()
		{
		}

		public TItem VirtualElementPrefab
		{
			get { return _prefab; }
			set { _prefab = value; }
		}

		public GameObject NoItemElementPrefab
		{
			get { return _noItemPrefab; }
			set { _noItemPrefab = value; }
		}

		public int MaxPooledElements
		{
			get { return _maxPooledElements; }
			// Negative values become 0, which disables pooling so surplus objects are destroyed.
			set { _maxPooledElements = Mathf.Max(value, 0); }
		}

		public bool WarnOnMaxReached
		{
			get { return _warnOnMaxReached; }
			set { _warnOnMaxReached = value; }
		}

		public List<TData> Data
		{
			get { return _data; }
		}

		public int Count
		{
			get { return _data.Count; }
		}

		public List<TData> Selected
		{
			get { return _selectedData; }
		}

		public bool HasSelection
		{
			get { return _selectedData.Count > 0; }
		}

		public bool IsDragging
		{
			get { return _dragging; }
		}

		/// <summary>
		/// Length of one item step, set by CalculateNeededInstanceNumber from the template; it
		/// stays 0 until the first calculation.
		/// </summary>
		private float ItemSizeDelta { get; set; }

		private float NormalizedPosition
		{
			// Fractional index; a position of 250 with 100-unit items gives 2.5.
			get { return _currentPositionInVirtualSpace / ItemSizeDelta; }
		}

		private int NeededNumberOfInstances { get; set; }

		/// <summary>
		/// Window from the previous rebuild, compared with VisibleElements to detect a shift.
		/// </summary>
		private IndexInterval LastVisibleElements { get; set; }

		/// <summary>
		/// Range of data indices backed by item objects; it can start below 0 or end past Count.
		/// </summary>
		private IndexInterval VisibleElements { get; set; }

		/// <summary>
		/// Equal to VisibleElements, except in FitContainer mode, where it is only the current
		/// index.
		/// </summary>
		private IndexInterval DisplayedElements { get; set; }

		private bool m_bDuplicatesAllowed = false;

		/// <summary>
		/// Read only by the batch Add; the single-item Add always rejects values that are already
		/// present.
		/// </summary>
		public bool IsDuplicatesAllowed()
		{
			return m_bDuplicatesAllowed;
		}

		public void SetDuplicatesAllowed( bool bDuplicatesAllowed )
		{
			m_bDuplicatesAllowed = bDuplicatesAllowed;
		}

		protected TItem Template
		{
			get { return _template; }
		}

		/// <summary>
		/// Replaces all data and clears the selection; the scroll position is kept.
		/// </summary>
		public void Set(TData item)
		{
			_data.Clear();
			_dataSet.Clear();
			_selectedData.Clear();

			Add(item);
		}

		public void Set(IEnumerable<TData> items)
		{
			_data.Clear();
			_dataSet.Clear();
			_selectedData.Clear();

			Add(items);
		}

		/// <summary>
		/// Nulls and values already in the set are ignored.
		/// </summary>
		public void Add(TData item)
		{
			if(item != null && _dataSet.Add(item))
			{
				_data.Add(item);
				OnDataChanged(true);
				Invalidate(false);
				// Refreshes the instance count and window at once; this reads _template, so it
				// needs Start to have run.
				CacheDependentVariables();
			}
		}

		public void Add(IEnumerable<TData> items)
		{
			if(items != null)
			{
				bool added = false;
				foreach(TData item in items)
				{
					bool addData = true;
					if(item == null)
					{
						addData = false;
					}
					else if( !_dataSet.Add(item) && !m_bDuplicatesAllowed)
					{
						addData = false;
					}

					if(addData)
					{
						_data.Add(item);
						added = true;
					}
				}

				// Only issue a data change if we have actually added an item.
				if(added)
				{
					OnDataChanged(true);
					Invalidate(true);
					CacheDependentVariables();
				}
			}
		}

		public void Remove(TData item)
		{
			// Selection and set are updated even if the value is absent; List.Remove drops only
			// the first occurrence.
			_selectedData.Remove(item);
			_dataSet.Remove(item);

			if(_data.Remove(item))
			{
				OnDataChanged(false);
				Invalidate(true);
			}
		}

		public void Remove(IEnumerable<TData> items)
		{
			if(items != null)
			{
				bool removed = false;
				foreach(TData item in items)
				{
					_selectedData.Remove(item);
					_dataSet.Remove(item);
					// The |= lets any single removal trigger the one change notification.
					removed |= _data.Remove(item);
				}

				// Only issue a data change if we have actually removed an item.
				if(removed)
				{
					OnDataChanged(false);
					Invalidate(true);
				}
			}
		}

		public void ClearData()
		{
			// Empty data is a no-op and sends no OnDataChanged.
			if(_data.Count > 0)
			{
				_data.Clear();
				_dataSet.Clear();
				_selectedData.Clear();
				OnDataChanged(false);
				Invalidate(false);
			}
		}

		/// <summary>
		/// Remove all selected data from the data set.
		/// </summary>
		public void RemoveSelected()
		{
			// Copied to an array because Remove edits _selectedData while the loop reads it.
			TData[] selectedTag = _selectedData.ToArray();
			Remove(selectedTag);
		}

		/// <summary>
		/// index points into _data and throws if out of range. NoSelection clears and returns
		/// without invalidating. SingleSelection clears the others only when selecting; deselecting
		/// leaves them alone.
		/// </summary>
		public void SetSelected(int index, bool selected)
		{
			switch(Selection)
			{
				case UISelectionMode.NoSelection:
					_selectedData.Clear();
					return;
				case UISelectionMode.SingleSelection:
					if(selected)
					{
						_selectedData.Clear();
					}
					break;
				case UISelectionMode.MultiSelection:
					break;
			}

			if(selected)
			{
				// Contains keeps each value in the selection at most once.
				if (!_selectedData.Contains(_data[index]))
				{
					_selectedData.Add(_data[index]);
				}
			}
			else
			{
				_selectedData.Remove(_data[index]);
			}

			Invalidate(true);
		}

		public TData GetFirstSelectedOrDefault()
		{
			if(HasSelection)
			{
				return _selectedData[0];
			}

			return default(TData);
		}

		public sealed override void OnItemClicked(ItemBase item, PointerEventData eventData)
		{
			// A click toggles the item's current state.
			SetSelected(item.Index, !item.Selected);
			DoOnItemClicked(item);
		}

		protected virtual void DoOnItemClicked(ItemBase item)
		{
		}

		public void ClearSelection()
		{
			_selectedData.Clear();
			Invalidate(false);
		}

		public void Sort(System.Comparison<TData> comparer)
		{
			_data.Sort(comparer);
			Invalidate(true);
		}

		/// <summary>
		/// Target is aligned down to a multiple of the item multiplier and clamped; LateUpdate
		/// eases there.
		/// </summary>
		public sealed override void GoToElement(int index)
		{
			_velocity = 0;
			_dragging = false;
			_targetPosition = PositionFromIndex(index);
			_forceGoToTarget = true;
			Invalidate(false);
		}

		public sealed override void GoToElementImmediate(int index)
		{
			_velocity = 0;
			_dragging = false;
			// Moves current and target together, so no easing happens.
			_targetPosition = _currentPositionInVirtualSpace = PositionFromIndex(index);
			Invalidate(false);
		}

		public sealed override void Previous()
		{
			Previous(1, false);
		}

		public sealed override void PreviousImmediate()
		{
			Previous(1, true);
		}

		public sealed override void Previous(int offset)
		{
			Previous(offset, false);
		}

		public sealed override void PreviousImmediate(int offset)
		{
			Previous(offset, true);
		}

		public sealed override void Next()
		{
			Next(1, false);
		}

		public sealed override void NextImmediate()
		{
			Next(1, true);
		}

		public sealed override void Next(int offset)
		{
			Next(offset, false);
		}

		public sealed override void NextImmediate(int offset)
		{
			Next(offset, true);
		}

		public sealed override int GetCurrentIndex()
		{
			return CurrentIndex();
		}

		/// <summary>
		/// Does nothing outside play mode. The order matters. Cached values come first, because
		/// every later step reads the window. Rotation comes before adding or trimming objects, so
		/// that existing objects stay on their data. Data is rebound only when the window moved or
		/// a full rebind is forced.
		/// </summary>
		private void UpdateController(bool forceAssign = false)
		{
			if (!Application.isPlaying)
			{
				return;
			}

			CacheDependentVariables();
			RotateVirtualElements();
			InstantiatePrefabItems();
			PlaceElements ();

			if (forceAssign || VisibleElements != LastVisibleElements)
			{
				AssignVirtualElements();
			}

			OrderElements ();

			LastVisibleElements = VisibleElements;
		}

        private void ResetDragState()
        {
            _velocity = 0.0f;
            _dragging = false;
            _forceGoToTarget = false;
            _lastDelta = Vector2.zero;
        }

        /// <summary>
        /// Starts from the nearest aligned index and moves n groups; nearest 4, multiplier 2 and n
        /// = 1 give index 6, at 6 * ItemSizeDelta after clamping.
        /// </summary>
        private void Next(int n, bool immediate)
        {
            ResetDragState();
            _targetPosition = PositionFromIndex(NearestIndex() + n * Positioning.ItemMultiplier());

            if (immediate)
            {
                _currentPositionInVirtualSpace = _targetPosition;
            }
            else
            {
                _forceGoToTarget = true;
            }

            Invalidate(false);
        }

		private void Previous(int n, bool immediate)
        {
            ResetDragState();
            _targetPosition = PositionFromIndex(NearestIndex() - n * Positioning.ItemMultiplier());

            if (immediate)
            {
                _currentPositionInVirtualSpace = _targetPosition;
            }
            else
            {
                _forceGoToTarget = true;
            }

            Invalidate(false);
		}

		/// <summary>
		/// DisplayAll floors and other modes round, then the index is aligned down to the
		/// multiplier (index 7, multiplier 3 gives 6). When the result differs from _lastIndex, it
		/// also fires OnIndexChanged.
		/// </summary>
		private int CurrentIndex()
		{
			int index = 0;
			if (DisplayMode == UIContainerDisplayMode.DisplayAll)
			{
				index = Mathf.FloorToInt(NormalizedPosition);
			}
			else
			{
				index = Mathf.RoundToInt(NormalizedPosition);
			}

			int normalizedIndex = index - (index % Positioning.ItemMultiplier());

			if(normalizedIndex != _lastIndex)
			{
				_lastIndex = normalizedIndex;
				OnIndexChanged.Invoke(normalizedIndex);
			}
			return normalizedIndex;
		}

		/// <summary>
		/// Same rounding and alignment as CurrentIndex, but fires no event.
		/// </summary>
		private int NearestIndex()
		{
			int index = Mathf.RoundToInt(NormalizedPosition);
			return index - (index % Positioning.ItemMultiplier());
		}

		/// <summary>
		/// Index 5 with multiplier 2 gives 4 * ItemSizeDelta, then the target clamp.
		/// </summary>
		private float PositionFromIndex(int index)
		{
			return GetClampedTargetPosition(ItemSizeDelta * (index - (index % Positioning.ItemMultiplier())));
		}

		#region Scrolling
		/// <summary>
		/// Moves a block of offset objects from near the end of the list to the front.
		/// </summary>
		private void RotateLeft(int offset)
		{
			int startIdx = _virtualElements.Count - offset - 1;
			var range = _virtualElements.GetRange(startIdx, offset);
			_virtualElements.RemoveRange(startIdx, offset);
			_virtualElements.InsertRange(0, range);
		}

		/// <summary>
		/// Moves the first offset objects to the end, keeping their order.
		/// </summary>
		private void RotateRight(int offset)
		{
			var range = _virtualElements.GetRange(0, offset);
			_virtualElements.RemoveRange(0, offset);
			_virtualElements.AddRange(range);
		}

		private void RotateVirtualElements()
		{
			// If the visible elements are exactly the same, we don't need to rotate the virtual elements array. 
			if (LastVisibleElements == VisibleElements || LastVisibleElements.Interval != VisibleElements.Interval)
			{
				return;
			}

			bool left = LastVisibleElements.OverlapsOnLeftOf(VisibleElements);
			bool right = LastVisibleElements.OverlapsOnRightOf(VisibleElements);

			// Without any overlap, no rotation is done and the full rebind covers the jump.
			var areOnOppositeSide = left || right;
			if (!areOnOppositeSide)
			{
				return;
			}

			// A window moving from 3..8 to 5..10 rotates by 2.
			int rotationCount = Mathf.Abs(LastVisibleElements.LastIndex - VisibleElements.LastIndex);

			if (left)
			{
				RotateRight(rotationCount);
			} else
			{
				RotateLeft(rotationCount);
			}
		}

		private void InstantiatePrefabItems()
		{
			// Surplus objects are taken from the end of the list; they are pooled while there is
			// room and destroyed after that.
			if (_virtualElements.Count > NeededNumberOfInstances)
			{
				if(_warnOnMaxReached && _maxPooledElements > 0)
				{
					// 12 objects, 8 needed, a pool cap of 10 and 8 already pooled give a need of 4
					// and room for 2, so 2 objects are destroyed.
					int poolNeed = _virtualElements.Count - NeededNumberOfInstances;
					int available = _maxPooledElements - _pooledVirtualElements.Count;

					if(poolNeed > available)
					{
						int destroyCount = poolNeed - available;
						Debug.LogWarningFormat("{0} Maximum number of pooled items have been reached, destroying {1} virtual element{2}.", kErrorPrefix, destroyCount, destroyCount > 1 ? "s" : string.Empty);
					}
				}

				// Destroy objects that are too much
				while (_virtualElements.Count > NeededNumberOfInstances)
				{
					var remove = _virtualElements[_virtualElements.Count - 1];
					_virtualElements.Remove(remove);

					// Pool it as a virtual element
					if(_pooledVirtualElements.Count < _maxPooledElements) 
					{
						remove.gameObject.SetActive(false);
						if(!_showPooledElements)
						{
							remove.gameObject.hideFlags |= HideFlags.HideInHierarchy;
						}
						_pooledVirtualElements.Push(remove.gameObject);
					}
					else // Destroy
					{
						Destroy(remove.gameObject);
					}
				}
			} else if (_virtualElements.Count < NeededNumberOfInstances)
			{
				// Create prefabs if not enough
				while (_virtualElements.Count < NeededNumberOfInstances)
				{
					// Pooled objects are reused before new ones are made; the pool stores
					// GameObjects, so the component is looked up again.
					if (_pooledVirtualElements.Count > 0)
					{
                        var current = _pooledVirtualElements.Pop();
                        current.hideFlags &= ~HideFlags.HideInHierarchy;
						current.SetActive(true);
						_virtualElements.Add(current.GetComponent<TItem>());

						continue;
					}
					
					var ve = Instantiate(_prefab);
					ve.Container = this;
					var rt = ve.RTransform;
					// Parented under ContentRoot; false keeps local layout instead of world
					// position.
					rt.SetParent(ContentRoot, false);
					_virtualElements.Add(ve);
				}
			}

			// Deal with noItemPrefab
			if(NeededNumberOfInstances == 0)
			{
				if(_noItemPrefab != null && _noItem == null)
				{
					_noItem = Instantiate(_noItemPrefab);
					var noItemRt = _noItem.transform as RectTransform;
					noItemRt.SetParent(ContentRoot, false);
				}

				if(_noItem != null)
				{
					_noItem.gameObject.SetActive(true);
				}
			}
			else if(_noItem != null)
			{
				_noItem.gameObject.SetActive(false);
			}

			// Destroy pooled prefabs in excess
			if (_pooledVirtualElements.Count > _maxPooledElements)
			{
				int destroyCount = _pooledVirtualElements.Count - _maxPooledElements;

				if(_warnOnMaxReached)
				{
					Debug.LogWarningFormat("{0} Maximum number of pooled items have been reached, destroying {1} virtual element{2}.", kErrorPrefix, destroyCount, destroyCount > 1 ? "s" : string.Empty);
				}

				for(int i = 0; i < destroyCount; i++)
				{
					GameObject moreThanMax = _pooledVirtualElements.Pop();
					Destroy(moreThanMax);
				}
			}
		}
#endregion Scrolling
		private void CacheDependentVariables()
		{
			NeededNumberOfInstances = CalculateNeededInstanceNumber();
			VisibleElements = GetVisibleElements();
			DisplayedElements = VisibleElements;

			// In FitContainer mode, only the current index counts as displayed.
			if (DisplayMode == UIContainerDisplayMode.FitContainer)
			{
				int idx = CurrentIndex();
				DisplayedElements = new IndexInterval(idx, idx);
			}
		}

		private int CalculateNeededInstanceNumber()
		{
			var sizeDelta = PositionPolicy.GetDefaultItemDelta(this, ContentRoot);

			var itemDelta = Positioning.GetItemDelta(_template);
		    // The template is deactivated after measuring so it never appears.
		    _template.gameObject.SetActive(false);
			// Absolute values keep direction signs from shrinking the item size.
			itemDelta.x = Mathf.Abs(itemDelta.x);
			itemDelta.y = Mathf.Abs(itemDelta.y);
			ItemSizeDelta = itemDelta.magnitude;
			_virtualSpace = ItemSizeDelta * Count;

			int count = 0;
			if (DisplayMode == UIContainerDisplayMode.FitContainer)
			{
		        // Count + 2 leaves room for one neighbour at each end.
		        count = Mathf.Min(MaxVisibleCount, Count + 2);
			} else
			{
				int countX = Mathf.FloorToInt(Mathf.Abs(sizeDelta.x / itemDelta.x)) + kPartialElements;
                int countY = Mathf.FloorToInt(Mathf.Abs(sizeDelta.y / itemDelta.y)) + kPartialElements;

            	count = Mathf.Max(countX, countY);
			}
            // If 3 items fit along the axis and the multiplier is 2, 5 × 2 = 10 instances.
            return count * Positioning.ItemMultiplier();
		}

		private void AssignVirtualElements()
		{
			// With no data, every object is hidden and no Assign is called.
			if(Count == 0)
			{
				_virtualElements.ForEach(ve => ve.gameObject.SetActive(false));
				return;
			}

			var visibleElements = VisibleElements;
			// virtualIdx holds the data index and dataIdx the slot. Both the window and the object
			// list come from NeededNumberOfInstances, so each slot exists.
			for (int virtualIdx = visibleElements.FirstIndex; virtualIdx <= visibleElements.LastIndex; ++virtualIdx)
			{
				int dataIdx = virtualIdx - visibleElements.FirstIndex;

				if (virtualIdx >= 0 && virtualIdx < Count)
				{
					_virtualElements[dataIdx].gameObject.SetActive(true);

				    TItem virtualElement = _virtualElements[dataIdx];

				    // Selection is set before Assign, and Index is set before it, so subclasses
				    // can read both.
				    virtualElement.Selected = _selectedData.Contains(_data[virtualIdx]);

					TItem item = _virtualElements[dataIdx].GetComponent<TItem>();
					item.Index = virtualIdx;

					Assign(item, virtualIdx);
				} else
				{
					// Slots whose index falls before 0 or at or past Count are hidden.
					_virtualElements[dataIdx].gameObject.SetActive(false);
				}
			}
		}

		private IndexInterval GetVisibleElements()
		{
			int maxElements = NeededNumberOfInstances;

			// DisplayAll starts the window at the current index; the other mode centres it, so
			// current 10 with 5 needed gives 8..12.
			if (DisplayMode == UIContainerDisplayMode.DisplayAll)
			{
				int currentIdx = CurrentIndex();
				int maxPossible = currentIdx + maxElements;
				return new IndexInterval(currentIdx, maxPossible - 1);
			}
			else
			{
				int currentIdx = CurrentIndex();
				int start = currentIdx - maxElements / 2;

				var interval = new IndexInterval(start, start + maxElements - 1);
				return interval;
			}
		}

		private void PlaceElements()
		{
			for (int i = 0; i < _virtualElements.Count; ++i)
			{
				var ve = _virtualElements[i];
				// Fraction past the current index, for example 3.4 - 3 = 0.4, scaled by the
				// multiplier for the policy.
				float offset = NormalizedPosition - CurrentIndex();

				if (Positioning)
				{
					Positioning.PlaceElement(ve, VisibleElements, DisplayedElements, i, offset / Positioning.ItemMultiplier());
				}
			}
		}

		private void OrderElements()
		{
			if(_virtualElements.Count > 0)
			{
				// The positioning policy decides the draw order from both windows.
				Positioning.OrderElements(_virtualElements, VisibleElements, DisplayedElements);
			}
		}

		/// <summary>
		/// Hook for binding _data[index] to item; it is called only for indices inside 0..Count-1.
		/// </summary>
		protected virtual void Assign(TItem item, int index)
		{
		}

		/// <summary>
		/// Called before invalidation; the flag is true for adds and false for removals and clears.
		/// </summary>
		protected virtual void OnDataChanged(bool dataWasAdded)
		{
		}

		#region Border Clamp
		private void SmoothClampToIndex(int index)
		{
			// Uses unscaled time, so easing continues when Time.timeScale is 0.
			float dt = Time.unscaledDeltaTime;
			float target = GetClampedTargetPosition(index * ItemSizeDelta);
			if (target != _currentPositionInVirtualSpace)
			{
				_currentPositionInVirtualSpace = Mathf.SmoothDamp(
											_currentPositionInVirtualSpace,
											target,
											ref _velocity,
											Elasticity,
											Mathf.Infinity,
											dt
				);

				// Small leftover speeds are zeroed so the easing does not creep.
				if(Mathf.Abs(_velocity) < 1f)
				{
					_velocity = 0f;
				}

                Invalidate(false);
			} else
			{
                // Reaching the target ends all motion.
                ResetDragState();
			}
		}
		#endregion

		private void PreviousData()
		{
			_lastPositionInVirtualSpace = _currentPositionInVirtualSpace;
		}

		private float GetClampedTargetPosition(float value)
		{
			// Targets get no slack past either end.
			return Clamp(value, 0f);
		}

		/// <summary>
		/// In elastic mode the current position may pass either end by half the default delta times
		/// the multiplier; a 200-unit delta allows 100 units per group.
		/// </summary>
		private float GetClampedCurrentPosition(float value)
		{
			if(BorderClamp == BorderClampStyle.Clamped)
			{
				return Clamp(value, 0f);
			} else
			{
				Vector2 deltaSize = PositionPolicy.GetDefaultItemDelta(this, ContentRoot);
				float extra = deltaSize.magnitude / 2;

				return Clamp(value, extra * Positioning.ItemMultiplier());
			}
		}

		private float Clamp(float value, float allowedDelta = 0)
		{
			if (DisplayMode == UIContainerDisplayMode.FitContainer)
			{
				// Runs from 0 to the last item's position; 10 items of 100 give 0..900, widened by
				// allowedDelta.
				return Mathf.Clamp(value, -allowedDelta, _virtualSpace - ItemSizeDelta + allowedDelta);
			}
			else
			{
				// Container holds all items inside.
				if(Count + (2 * Positioning.ItemMultiplier()) <= NeededNumberOfInstances)
				{
					return Mathf.Clamp(value, -allowedDelta, _virtualSpace - ItemSizeDelta * Count + allowedDelta);
				}
				else
				{
					var itemDelta = Positioning.GetItemDelta(this,ContentRoot).magnitude;
					var multi = Positioning.ItemMultiplier();
					// Integer division happens before the result becomes a float.
					float virtualCount = (NeededNumberOfInstances / multi);
					float diff = Mathf.Abs(itemDelta - (virtualCount * ItemSizeDelta)) * multi;
					float size = _virtualSpace;	
					// An incomplete last group is padded; 7 items with multiplier 2 add one item
					// of length.
					int remainder = (Count % multi);
					if(remainder != 0)
					{
						size += (multi - remainder) * ItemSizeDelta;
					}
					return Mathf.Clamp(value, -allowedDelta, size - ItemSizeDelta * NeededNumberOfInstances + diff + allowedDelta);
				}
			}
		}
		#region Overrides
		protected override sealed void ResetVirtualElements()
		{
			// Objects are destroyed outright; the pool is not touched.
			_virtualElements.ForEach(ve => Destroy(ve.gameObject));
			_virtualElements.Clear();
		}

		private void Awake()
		{
			// Collections are created here, so the data API works from any later callback.
			_data = new List<TData>();
			_dataSet = new HashSet<TData>();
			_virtualElements = new List<TItem>();
			_pooledVirtualElements = new Stack<GameObject>();
			_selectedData = new List<TData>();
			VisibleElements = new IndexInterval(0, 0);
			LastVisibleElements = new IndexInterval(0, 0);

			DoAwake();
		}

		protected virtual void DoAwake()
		{
		}

		protected override void OnValidate()
		{
			base.OnValidate();
			// Passing the value through the setter clamps a negative inspector value to 0.
			MaxPooledElements = _maxPooledElements;
		}

		private void Start()
		{
			_template = Instantiate(_prefab);
			_template.Container = this;
			var rt = _template.RTransform;
			rt.SetParent(ContentRoot, false);

			// Hidden and not saved, so the template never appears in the scene or the saved data.
			_template.gameObject.hideFlags = HideFlags.HideAndDontSave | HideFlags.HideInInspector;

			// Falls back to a policy on the same object, then adds VerticalListPolicy and logs an
			// error.
			if (!Positioning)
			{
				Positioning = GetComponent<PositionPolicy>();
				if(!Positioning)
				{
					Debug.LogErrorFormat("{0} No positioning policy have been added and linked. Defaulting to a '{1}'", kErrorPrefix, typeof(VerticalListPolicy).Name);
					Positioning = gameObject.AddComponent<VerticalListPolicy>();
				}
			}

			RebindDrivenProperties();

			DoStart();
    
		    _lastIndex = CurrentIndex();
			// true forces a full bind on the first build.
			UpdateController(true);
		}

		protected virtual void DoStart()
		{
		}

		private void OnEnable()
		{
			// Unity runs this before Start on first enable; the rebuild waits for LateUpdate.
			ResetDragState();
			DoOnEnable();
			Invalidate(true);
		}

		protected virtual void DoOnEnable()
		{
		}

		private void OnDisable()
		{
			DoOnDisable();
		}

		protected virtual void DoOnDisable()
		{
		}

		private void LateUpdate()
		{
			float dt = Time.unscaledDeltaTime;
			float speed = Mathf.Abs(_velocity);

			// Checked in this order: elastic border return, snap or forced target, inertia, then
			// inertia with snap. While dragging, only the velocity is estimated.
			if (!_dragging)
			{
				// This is the hard clamp minus the elastic clamp. A negative value means past the
				// far end, so the return goes to Count - 1; a position of -50 gives +50 and
				// returns to index 0.
				float overshoot = GetClampedTargetPosition(_currentPositionInVirtualSpace) - GetClampedCurrentPosition(_currentPositionInVirtualSpace);
				if (BorderClamp != BorderClampStyle.Clamped && Mathf.Abs(overshoot) > 0.1f)
				{
					int index = 0;
					if(overshoot < 0)
					{
						index = Count - 1;
					}
					SmoothClampToIndex(index);
				} else if (Drag == UIDragMode.SnapToClosest || _forceGoToTarget)
				{
					if (Mathf.Abs(_targetPosition - _currentPositionInVirtualSpace) > 0.1f)
					{
						_currentPositionInVirtualSpace = Mathf.SmoothDamp(
													_currentPositionInVirtualSpace,
													_targetPosition,
													ref _velocity,
													Elasticity,
													Mathf.Infinity,
													dt
						);

						// speed was read at the start of the frame, so this tests the previous
						// velocity.
						if(speed < 1f)
						{
							_velocity = 0f;
						}
						Invalidate(false);
					} else
					{
						_currentPositionInVirtualSpace = _targetPosition;
                        ResetDragState();
					}
				}
				else if (Drag == UIDragMode.Inertia && speed > 0f)
				{
					// Exponential decay per second; a DecelerationRate of 0.1 and dt of 0.5
					// multiply the velocity by about 0.316.
					_velocity = _velocity * Mathf.Pow(DecelerationRate, dt);

					if (speed < 1f)
					{
						_velocity = 0f;
					}

					_currentPositionInVirtualSpace = GetClampedCurrentPosition(_currentPositionInVirtualSpace + _velocity * dt);
					Invalidate(false);
				}
				else if (Drag == UIDragMode.InertiaSnap && speed > 0f)
				{
					_velocity = _velocity * Mathf.Pow(DecelerationRate, dt);
					_targetPosition = GetClampedTargetPosition(Mathf.RoundToInt(_currentPositionInVirtualSpace / ItemSizeDelta) * ItemSizeDelta);

					// Below SnapThreshold, the forced-target branch takes over on the next frame.
					if (speed < SnapThreshold)
					{
						_forceGoToTarget = true;
					}

					_currentPositionInVirtualSpace = GetClampedCurrentPosition(_currentPositionInVirtualSpace + _velocity * dt);
					Invalidate(false);
				}
			}
			else
			{
				float deltaTravel = (_currentPositionInVirtualSpace - _lastPositionInVirtualSpace) / dt;
				// Smooths the measured drag speed; at 60 fps, dt * 10 blends about 17% per frame.
				_velocity = Mathf.Lerp(_velocity, deltaTravel, dt * 10f);
			}
			PreviousData();

			
			if(Invalidated)
			{
				UpdateController(ForceAssign);
				// Both base flags are cleared only after the rebuild has run.
				Invalidated = false;
				ForceAssign = false;
			}
		}

		private void OnDestroy()
		{
			DoOnDestroy();
		}

		protected virtual void DoOnDestroy()
		{
		}
		#endregion

		#region Drag
		void IInitializePotentialDragHandler.OnInitializePotentialDrag(PointerEventData eventData)
		{
            // A new press stops any motion that is running.
            ResetDragState();
		}

		void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
		{
			RectTransformUtility.ScreenPointToLocalPointInRectangle(RTransform, eventData.position, eventData.pressEventCamera, out _lastPointerLocalCursor);
			_initialPointerLocalCursor = _lastPointerLocalCursor;
			_currentPositionBeginDrag = _currentPositionInVirtualSpace;

			_dragging = true;
			_forceGoToTarget = false;

			eventData.Use();
		}

		void IDragHandler.OnDrag(PointerEventData eventData)
		{
			Vector2 pointerLocalCursor;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(RTransform, eventData.position, eventData.pressEventCamera, out pointerLocalCursor);

			Vector2 deltaCursorMovement = pointerLocalCursor - _lastPointerLocalCursor;

			// Only the movement along Direction counts.
			float deltaOnX = Vector2.Dot(deltaCursorMovement, Direction);
			deltaCursorMovement = deltaOnX * Direction;

			_lastDelta = deltaCursorMovement;

			Vector2 totalDeltaMovement = pointerLocalCursor - _initialPointerLocalCursor;
			float totalOnX = Vector2.Dot(totalDeltaMovement, Direction);
			totalDeltaMovement = totalOnX * Direction;

			// Uses the total movement since drag start, negated; dragging 50 units along Direction
			// with DragRate 1 moves 50 toward lower positions.
			_currentPositionInVirtualSpace = GetClampedCurrentPosition(_currentPositionBeginDrag + (totalDeltaMovement.magnitude * DragRate) * -Mathf.Sign(totalOnX));

			_lastPointerLocalCursor = pointerLocalCursor;
			// Keeps a snap target ready for the moment the drag ends.
			_targetPosition = GetClampedTargetPosition(Mathf.RoundToInt((_currentPositionInVirtualSpace + (_lastDelta.magnitude * DragRate)) / ItemSizeDelta) * ItemSizeDelta);
			Invalidate(false);
			eventData.Use();
		}

		void IEndDragHandler.OnEndDrag(PointerEventData eventData)
		{
			_lastPointerLocalCursor = Vector2.zero;
			_dragging = false;
			// LateUpdate then snaps or coasts from this target, depending on the drag mode.
			_targetPosition = GetClampedTargetPosition(Mathf.RoundToInt((_currentPositionInVirtualSpace + (_lastDelta.magnitude * DragRate)) / ItemSizeDelta) * ItemSizeDelta);
			eventData.Use();
		}
		#endregion Drag
	}
}
