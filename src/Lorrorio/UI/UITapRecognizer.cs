/*
 * Recognizes a burst of taps. Each eligible click raises a counter and stamps the time. Once
 * TAP_INTERVAL passes with no new stamp, Update fires OnGestureValid if the count equals
 * _tapCount, or reaches it when _exactCount is false, and then resets the counter. A press
 * released more than MAX_DELTA away, or held longer than HOLD_INTERVAL, sets _cancelNextUp, which
 * in exact mode clears the counter on the next frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Lorrorio.Tween;
namespace Lorrorio.UI
{
	public class UITapRecognizer : UIBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
	{
		private const float MAX_DELTA = 100;
		private const float TAP_INTERVAL = 0.25f;
		private const float HOLD_INTERVAL = 0.5f;

		[SerializeField]
		private int _tapCount = 2;
		[SerializeField]
		private bool _exactCount = true;
		[SerializeField]
		private TweenGroup _tweenOnGestureValide;

		private float _tapTimer;

		private float _holdTimer;

		private float _tapCurrentCount;
		public UnityEvent OnGestureValid = new UnityEvent();
		private Vector3 _downPosition;
		private bool _cancelNextUp;
		public void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.eligibleForClick) 
			{
				_tapCurrentCount++;
				// In non-exact mode the stamp stops once the count reaches _tapCount. Example:
				// with _tapCount 2, the second tap doesn't stamp, so the event fires 0.25 s after
				// the first tap.
				if (_tapCurrentCount < _tapCount || _exactCount)
				{
					_tapTimer = Time.time;
				}
			}
		}

		private void Update()
		{
			// In non-exact mode the flag is only cleared, so a long press or drag doesn't discard
			// earlier taps.
			if (_cancelNextUp) {
				if (_exactCount)
				{
					_tapTimer = Time.time;
					_tapCurrentCount = 0;
				}
				_cancelNextUp = false;
			}
			if (_tapCurrentCount != 0) {
				if (Time.time - _tapTimer > TAP_INTERVAL) {
					if ((_tapCurrentCount == _tapCount && _exactCount) ||
						(_tapCurrentCount >= _tapCount && !_exactCount))
					{
						OnGestureValid.Invoke();
						if (_tweenOnGestureValide)
						{
							_tweenOnGestureValide.PlayGroup();
						}
					}
					_tapCurrentCount = 0;
				}
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			_downPosition = eventData.position;
			_holdTimer = Time.time;
		}

		public void OnPointerUp(PointerEventData eventData)
		{ 
			float delta = Vector3.Distance(_downPosition, eventData.position);
			if (delta > MAX_DELTA || ((Time.time - _holdTimer > HOLD_INTERVAL)))
			{
				_cancelNextUp = true;
			}
		}
	}
}
