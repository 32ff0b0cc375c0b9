/*
 * Routes drag gestures to one of two UIDragToControlTween controls, chosen by the sign of the drag
 * delta along the configured axis. A negative delta picks the normal control and a positive delta
 * picks the inverted one. Awake gives both controls the same axis and AutoComplete, gives them
 * opposite Inverse flags, and records the target's rest position. The chosen control stays in use
 * across drag events. RefreshCurrentControl lets it go only after the tolerance timer, which
 * Update advances every frame, passes _timeTolerance and the target has returned to its origin.
 * Events arrive either straight from the event system or through the untyped *Forwarded entry
 * points.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorrorio.UI
{
	[AddComponentMenu ("Lorrorio/UI/List Element/UIDragToControlTweenSwitch")]
	public class UIDragToControlTweenSwitch : UIBehaviour, IDragHandler, IBeginDragHandler,IEndDragHandler
	{
		[SerializeField]
		private bool _vertical;

		[SerializeField]
		private UIDragToControlTween _dragToControlTween;
        [Tooltip("See UIDragToControlTween inverse flag tooltip")]
		[SerializeField]
		private UIDragToControlTween _invertedDragToControlTween;
		[SerializeField]
		private Transform _target;
		[SerializeField]
		private float _timeTolerance;
		/// <summary>
		/// Control that receives the drag events. Null means none is chosen, so the next nonzero
		/// drag delta picks one.
		/// </summary>
		private UIDragToControlTween _currentControl;
		/// <summary>
		/// Rest local position of _target, captured in Awake and used to tell whether the target is
		/// back home.
		/// </summary>
		private Vector3 _origin;
		/// <summary>
		/// Seconds since a control was last picked or forced. Update adds Time.deltaTime each
		/// frame.
		/// </summary>
		private float _toleranceTimer;

		/// <summary>
		/// Current control of the switch.
		/// </summary>
		public UIDragToControlTween CurrentControl { get { return _currentControl; } }

		public UIDragToControlTween DragToControlTween { get { return _dragToControlTween; } }

		protected override void Awake ()
		{
			base.Awake();
			_dragToControlTween.Vertical = _vertical;
			_invertedDragToControlTween.Vertical = _vertical;
			_dragToControlTween.Inverse = false;
			_invertedDragToControlTween.Inverse = true;
			_dragToControlTween.AutoComplete = true;
			_invertedDragToControlTween.AutoComplete = true;
			_currentControl = null;
			_origin = _target.localPosition;
		}

		/// <summary>
		/// Accepts untyped event data. Anything that is not a PointerEventData is ignored, and so
		/// is any call while the component is disabled.
		/// </summary>
		public void OnBeginDragForwarded(object eventDataObject)
		{
			PointerEventData pointerEventData = eventDataObject as PointerEventData;

			if (pointerEventData != null && enabled)
			{
				OnBeginDrag(pointerEventData);
			}
		}

		public void OnDragForwarded(object eventDataObject)
		{
			PointerEventData pointerEventData = eventDataObject as PointerEventData;

			if (pointerEventData != null && enabled)
			{
				OnDrag(pointerEventData);
			}
		}

		public void OnEndDragForwarded(object eventDataObject)
		{
			PointerEventData pointerEventData = eventDataObject as PointerEventData;

			if (pointerEventData != null && enabled)
			{
				OnEndDrag(pointerEventData);
			}
		}

		public void OnDrag (PointerEventData eventData)
		{
			if (!enabled) { return; }

			RefreshCurrentControl(eventData);	
			if (_currentControl != null) {
					_currentControl.OnDragForwarded(eventData);
			}
		}

		public void OnBeginDrag (PointerEventData eventData)
		{
			if (!enabled) { return; }

			RefreshCurrentControl(eventData);

			if (_currentControl != null) {
					_currentControl.OnBeginDragForwarded(eventData);
			}
		}

		/// <summary>
		/// This handler has no enabled check, so a direct call still refreshes and forwards when
		/// the component is disabled.
		/// </summary>
		public void OnEndDrag (PointerEventData eventData)
		{
			RefreshCurrentControl(eventData);

			if (_currentControl != null) { 
					_currentControl.OnEndDragForwarded(eventData);
			}
		}

		/// <summary>
		/// Forces to normal tween.
		/// </summary>
		public void ForceToNormalTween()
		{
			// Zeroing the timer stops RefreshCurrentControl from releasing this control until
			// _timeTolerance has elapsed again.
			_toleranceTimer = 0.0f;			
			_currentControl = _dragToControlTween;
			_currentControl.ResetParentAndPosition();
			_currentControl.CompleteTween(1.0f);
		}

		/// <summary>
		/// Forces to inverse tween.
		/// </summary>
		public void ForceToInverseTween()
		{
			_toleranceTimer = 0.0f;
			_currentControl = _invertedDragToControlTween;
			_currentControl.ResetParentAndPosition();
			_currentControl.CompleteTween(1.0f);
		}

		/// <summary>
		/// If the target sits at its origin, the control is dropped. Otherwise, when the control's
		/// tween isn't playing, CompleteTween(0.0f) is called on it.
		/// </summary>
		public void ForceToMiddle()
		{
			if (_currentControl != null && Mathf.Approximately(Vector3.Distance(_origin, _target.localPosition), 0.0f))
			{
				_currentControl = null;
			}
			if (_currentControl != null && !_currentControl.CurrentTween.IsPlaying)
			{
				_currentControl.CompleteTween(0.0f);
			}
		}

		/// <summary>
		/// Example for a horizontal switch: timer 0.4 s, _timeTolerance 0.3 and target.x equal to
		/// origin.x clears the control. A following delta.x of -5 then picks _dragToControlTween,
		/// +5 picks the inverted control, and 0 picks none.
		/// </summary>
		private void RefreshCurrentControl(PointerEventData eventData)
		{
			float distanceX = 0.0f;
			// In vertical mode distanceX stays 0, so release depends on the timer alone.
			if (_vertical == false)
			{
				distanceX = Mathf.Abs(_origin.x - _target.localPosition.x);
			}

			if (_currentControl != null && _toleranceTimer > _timeTolerance 
					&& Mathf.Approximately(distanceX, 0.0f))
			{
				_currentControl = null;
			}
	
			if (_currentControl == null) 
			{
				// The drag delta along the switch's axis picks a control.
				float delta = _vertical ? eventData.delta.y : eventData.delta.x;
				{
					if (delta < 0.0f)
					{
						_toleranceTimer = 0.0f;
						_currentControl = _dragToControlTween;
						_currentControl.ResetParentAndPosition(eventData);
					} 
					else if (delta > 0.0f) 
					{
						_toleranceTimer = 0.0f;
						_currentControl = _invertedDragToControlTween;
						_currentControl.ResetParentAndPosition(eventData);
					} 
					else 
					{
						// A zero delta, such as an event with no movement yet, leaves no control,
						// so nothing is forwarded.
						_currentControl = null;
					}
				}
			} 
		}

		void Update ()
		{
			_toleranceTimer += Time.deltaTime;
		}
	}
}
