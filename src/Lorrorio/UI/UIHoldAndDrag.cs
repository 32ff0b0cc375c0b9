/*
 * Makes a list element draggable after a press and hold. A pointer down starts a hold. Once the
 * press has lasted _delayBeforeDrag with the pointer within _maxDelta of where it went down,
 * Update moves the element under ParentOnDrag and adds UIDragFollowInput to move it. The drag only
 * starts inside a UIReorderableListWithSeparator, whose separator is opened. On each drag frame a
 * pointer raycast notifies the first UISwapPositionOnDragHover that isn't this element and the
 * first UIDropZone. On release, Drop restores the saved parent, sibling index and position, raises
 * the drop and cancel events, and re-enables the ScrollRect that was disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using Lorrorio.Core.Extensions;

namespace Lorrorio.UI
{
	[Serializable]
	public class DropEvent : UnityEvent<int> { }

	[AddComponentMenu ("Lorrorio/UI/List Element/UIHoldAndDrag")]
	public class UIHoldAndDrag : UIBehaviour, IPointerDownHandler
	{
		[SerializeField]
		private float _delayBeforeDrag = 0.25f;
		/// <summary>
		/// Screen-space distance from the down position. The drag starts only on a frame when the
		/// pointer is within this distance, and after that the distance is no longer checked.
		/// </summary>
		[Tooltip("max allow delta between down and up")]
		[SerializeField]
		private float _maxDelta = 1.0f;
		/// <summary>
		/// Parent used during the drag. If it is null at pointer down, it falls back to the
		/// transform of the nearest parent Canvas.
		/// </summary>
		public RectTransform ParentOnDrag;
		[SerializeField]
		private Vector3 m_vStartDragOffset;
		/// <summary>
		/// UIReorderableListWithSeparator.HoverItem writes this while the item is dragged, and the
		/// restore and drop events use it as the final index.
		/// </summary>
		public int SaveSiblingIndex { get { return _saveSiblingIndex; } set { _saveSiblingIndex = value; } }

		[SerializeField]
		private UnityEvent _onPointerDownEvent = new UnityEvent();
		[SerializeField]
		private UnityEvent _onPointerUpEvent = new UnityEvent();
		[SerializeField]
		private DropEvent _onReorderDropEvent = new DropEvent();
		[SerializeField]
		private UnityEvent _onStartHoldEvent = new UnityEvent();
		[SerializeField]
		private UnityEvent _onDragHoldEvent = new UnityEvent();
		/// <summary>
		/// Raised with the sibling index whenever Cancel runs while dragging is allowed, which
		/// includes the end of every completed drag.
		/// </summary>
		[SerializeField]
		private DropEvent _onCancelEvent = new DropEvent();
		[Tooltip("Create a copy of the dragged element while dragging the original one")]
		public bool CopyDraggedObject;

		private Vector3 _downPosition;
		private bool _isHolding;
		private bool _allowDrag;
		/// <summary>
		/// Seconds accumulated while holding. A positive value is what makes a release call Drop.
		/// </summary>
		private float _holdingTimer;
		private RectTransform _rectTransform;
		private UIDragFollowInput _followComponent;
		/// <summary>
		/// Press event data, kept for its pressEventCamera.
		/// </summary>
		private PointerEventData _eventData;

		private Vector3 _saveLocalPosition;
		private Transform _saveParent;
		private int _saveSiblingIndex;

		private ScrollRect _parentScroll;

		private GameObject _temporaryCopy;

		protected override void Awake ()
		{
			base.Awake ();
			_rectTransform = transform as RectTransform;
			_canDrag = true;
		}

		public float DelayBeforeDrag { get { return _delayBeforeDrag; } set { _delayBeforeDrag = value; } }

		public Vector3 StartDragOffset { get { return m_vStartDragOffset; } set { m_vStartDragOffset = value; } }

		/// <summary>
		/// The press is ignored while CanDrag is false.
		/// </summary>
		public void OnPointerDown (PointerEventData data)
		{
			if (_canDrag)
			{
				_isHolding = true;
				_eventData = data;
				_downPosition = GetInputPosition ();
				if (ParentOnDrag == null) 
				{
					ParentOnDrag = gameObject.GetComponentInParent<Canvas> ().transform as RectTransform;
				}
				_parentScroll = GetComponentInParent<ScrollRect>();
				if (_onPointerDownEvent != null) 
				{
					_onPointerDownEvent.Invoke ();
				}
			}
		}
		public bool IsHolding()
		{
			return _isHolding;
		}

		/// <summary>
		/// Found when the drag starts. Drop closes its separator.
		/// </summary>
		private UIReorderableListWithSeparator reorderList;
		private bool _canDrag;

		public void Update ()
		{
			if (_isHolding && _canDrag) {
				_holdingTimer += Time.deltaTime;

				if (_holdingTimer > _delayBeforeDrag) {
					float delta = Vector3.Distance (_downPosition, GetInputPosition ());

					if (delta < _maxDelta || _allowDrag) {
						if (!_allowDrag) {
                            reorderList = GetComponentInParent<UIReorderableListWithSeparator>();
                            //no reorder list no drag.
                            if (reorderList == null)
                            {
                                // This returns before _allowDrag is set, so the lookup repeats
                                // every frame of the hold. A release still calls Drop because the
                                // timer is positive.
                                return;
                            }

                            _saveLocalPosition = _rectTransform.localPosition;
							_saveParent = _rectTransform.parent;
							_saveSiblingIndex = _rectTransform.GetSiblingIndex ();

							reorderList.StartHold (this);

							if (CopyDraggedObject)
							{
								// The copy fills the original slot while the original follows the
								// pointer, and Drop destroys it. The data field is copied
								// explicitly from the original's UISelectionListItem.
								_temporaryCopy = Instantiate(gameObject);
								UISelectionListItem selectionItem = _temporaryCopy.GetComponent<UISelectionListItem>();
								if (selectionItem != null) {
									selectionItem.data = gameObject.GetComponent<UISelectionListItem>().data;
								}
								Transform copyTransform = _temporaryCopy.transform;
                                copyTransform.SetParent(_saveParent, false);
								copyTransform.SetSiblingIndex(_saveSiblingIndex);
							}

							if (_parentScroll != null)
							{
								_parentScroll.enabled = false;
							}

							_followComponent = _rectTransform.GetOrAddComponent<UIDragFollowInput> ();
							// The start position uses the world position taken before
							// SetParent(..., false) moves the element.
							_followComponent.SetStartPosition (_rectTransform.position + StartDragOffset);
							_rectTransform.SetParent (ParentOnDrag, false);
							_followComponent.SetMoveOnlyDelta (true);
							_followComponent.MoveToEventPosition (GetInputPosition (), _eventData.pressEventCamera);

							_allowDrag = true;
							if (_onStartHoldEvent != null) {
								_onStartHoldEvent.Invoke ();
							}
						}
						if (_onDragHoldEvent != null) {
							_onDragHoldEvent.Invoke ();
						}
						List<RaycastResult> results = RaycastedFromPointer ();

						UISwapPositionOnDragHover zoneItem = GetSwapZone (results);
						if (zoneItem != null) {
							zoneItem.OnItemHover (this, GetInputPosition (), _eventData.pressEventCamera);
						}

						UIDropZone dropZone = GetDropZone (results);
						if (dropZone != null) {
							dropZone.OnItemHover (this);
						}
					}
				}
			}
			// This also runs when the release comes before the drag starts, or when CanDrag is
			// cleared mid-hold. Drop then resets the timer and raises the pointer-up event.
			if (!_isHolding || !IsInputDown ()) {
				if (_holdingTimer > 0.0f) {
					Drop ();
				}
			}
		}

		private Vector3 GetInputPosition()
		{
			// The first touch takes priority over the mouse position.
			return Input.touchCount > 0 ? (Vector3)Input.GetTouch (0).position : Input.mousePosition;
		}

		private List<RaycastResult> RaycastedFromPointer()
		{
			var pointer = new PointerEventData (EventSystem.current);
			Vector3 mousePosition = GetInputPosition ();
			pointer.position = mousePosition;
			List<RaycastResult> results = new List<RaycastResult> ();
			EventSystem.current.RaycastAll(pointer, results);
			return results;
		}

		private UIDropZone GetDropZone(List<RaycastResult> results)
		{
			foreach (var result in results) 
			{
				var dropZone = result.gameObject.GetComponent<UIDropZone>();
				if (dropZone != null) 
				{
					return dropZone;
				}
			}
			return null;
		}

		private UISwapPositionOnDragHover GetSwapZone(List<RaycastResult> results)
		{
			foreach (var result in results) 
			{
				var zoneItem = result.gameObject.GetComponent<UISwapPositionOnDragHover>();
				// Skips the dragged element's own swap component, which the raycast can hit under
				// the pointer.
				if (zoneItem != null && zoneItem.gameObject != gameObject)
				{
					return zoneItem;
				}
			}
			return null;
		}

		private bool IsInputDown()
		{
			if (Input.GetMouseButton(0)) {
				return true;
			}
			if (Input.touchSupported && Input.touchCount > 0) {
				return true;
			}
			return false;
		}

		private void	Drop ()
		{
			_isHolding = false;
			_holdingTimer = 0.0f;
			if (_temporaryCopy != null) 
			{
				Destroy (_temporaryCopy);
			}
			if (_allowDrag)
			{
				_allowDrag = false;

				Destroy (_followComponent);

				// The raycast happens before the element is put back, so the drop-zone lookup uses
				// the release position.
				List<RaycastResult> results = RaycastedFromPointer ();

				if (reorderList != null) 
				{
					// Closing parks the separator as the last sibling before the element is
					// reinserted at _saveSiblingIndex.
					reorderList.Close ();

					ResetParentAndPosition();
					if (_onReorderDropEvent != null && _canDrag) 
					{
						_onReorderDropEvent.Invoke (_saveSiblingIndex);
					}
				}
				UIDropZone dropZone = GetDropZone (results);
				if (dropZone != null) 
				{
					dropZone.OnItemDrop (this);
				}

				// Cancel runs after every completed drag. It restores the position again and
				// raises _onCancelEvent with the same index.
				Cancel(_saveSiblingIndex);
			}
			if (_parentScroll != null) 
			{
				_parentScroll.enabled = true;
			}
			if (_onPointerUpEvent != null) 
			{
				_onPointerUpEvent.Invoke ();
			}
			// Drop turns dragging back on even if CanDrag was set to false during the hold.
			_canDrag = true;
		}

		public void Cancel(int index)
		{
			ResetParentAndPosition();
			if (_canDrag)
			{
				_onCancelEvent.Invoke(index);
			}
		}
		
		public void ResetParentAndPosition()
		{
			transform.SetParent (_saveParent, false);
			transform.SetSiblingIndex (_saveSiblingIndex);
			transform.localPosition = _saveLocalPosition;
		}

		/// <summary>
		/// Setting this to false also ends the hold. If a hold had begun, the next Update calls
		/// Drop.
		/// </summary>
		public bool CanDrag
        {
            get
            {
                return _canDrag;
            }
            set
            {
                _canDrag = value;
                if (value == false)
                {
                    _isHolding = false;
                }
            }
        }

        public Transform SaveParent
        {
            get { return _saveParent; }
        }
    }
}
