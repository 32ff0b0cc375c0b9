/*
 * Detects a press held longer than _holdThreshold seconds. OnPointerDown stamps Time.time. Update
 * raises OnHoldStarted once the threshold is passed and plays the optional tween. OnPointerUp
 * raises OnHoldEnded only if the hold had started. Example: with a threshold of 0.25 and a press
 * at 10.0, the hold starts on the first frame after 10.25.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Lorrorio.Tween;
namespace Lorrorio.UI
{
	public class UIHoldRecognizer : UIBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		[SerializeField]
		private TweenGroup _tweenOnGestureValid;
		/// <summary>
		/// If user hold shorter than this hold is not valid
		/// </summary>
		[Tooltip("If user hold shorter than this hold is not valid")]
		[SerializeField]
		private float _holdThreshold = 0.25f;

		/// <summary>
		/// Holds the Time.time of the press, not a running duration.
		/// </summary>
		private float _holdTimer;
		public UnityEvent OnHoldStarted = new UnityEvent();
		public UnityEvent OnHoldEnded = new UnityEvent();
		private bool _isDown;
		private bool _holdStarted;
		private Vector3 _downPosition;
		
		public void OnPointerDown(PointerEventData eventData)
		{
			_isDown = true;
			_holdTimer = Time.time;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			if (_holdStarted) 
			{
				OnHoldEnded.Invoke();
			}
			_holdStarted = false;
			_isDown = false;
		}

		private void	Update()
		{
			if (_isDown && !_holdStarted) 
			{ 
				if (Time.time - _holdTimer > _holdThreshold) 
				{
					OnHoldStarted.Invoke();	
					if (_tweenOnGestureValid) 
					{
						_tweenOnGestureValid.PlayGroup();
					}
					_holdStarted = true;
				}
			}
		}
	}
}
