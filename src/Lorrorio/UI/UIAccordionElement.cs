/*
 * Expands and collapses one accordion section when its Toggle changes, either by switching the
 * LayoutElement's preferred height at once or by playing tween groups whose end values are set to
 * the measured expanded height. Start caches the components, subscribes to the toggle and, based
 * on the parent UIAccordion, either joins a parent ToggleGroup or leaves any group, so
 * OnValueChanged relies on Start having run.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorrorio.Tween;
using UnityEngine.EventSystems;
using Lorrorio.Core;

namespace Lorrorio.UI
{
	[
		RequireComponent(typeof(RectTransform)),
		RequireComponent(typeof(LayoutElement)),
		RequireComponent(typeof(Toggle))
	]
	public class UIAccordionElement:MonoBehaviour
	{
		[ShowName]
		public TweenGroup CollapseTween;
		[ShowName]
		public TweenGroup ExpendTween;

		/// <summary>
		/// Preferred height given to the section while collapsed with the Instant transition.
		/// </summary>
		[UnityEngine.SerializeField]
		private float _MinHeight = 18;

		[SerializeField]
		private Toggle _toggle;

		private UIAccordion _accordion;
		private RectTransform _rectTransform;
		private bool _previousState; 

		private LayoutElement _layoutElement;
		private void Start()
		{
			if (_toggle == null)
			{
				_toggle = GetComponent<Toggle>();
			}
			_rectTransform = transform as RectTransform;
			_layoutElement = this.gameObject.GetComponent<LayoutElement>();

			_toggle.onValueChanged.AddListener(OnValueChanged);
			_previousState = _toggle.isOn;

			_layoutElement = this.gameObject.GetComponent<LayoutElement>();

			_accordion = this.gameObject.GetComponentInParent<UIAccordion>();
			// With a shared ToggleGroup, turning one section on turns the others off, which is how
			// only one section stays open.
			if (_accordion.OnlyOneElementOpen)
			{
				if (_toggle.group == null)
				{
					ToggleGroup group = GetComponentInParent<ToggleGroup>();
					if (group != null)
					{
						_toggle.group = group;
					}
				}
			}
			else
			{
				_toggle.group = null;
			}
		}
		
		public void OnValueChanged(bool state)
		{
			if (_accordion != null)
			{
				// When SecondClickCloseElement is set, the transition runs even if the state did
				// not change; otherwise repeated events with the same state are ignored.
				if(_accordion.SecondClickCloseElement || state != _previousState)
				{
					_previousState = state;
					if ( _accordion.TransitionType == UIAccordion.Transition.Instant)
					{
						if (state)
						{
							// A preferred height of -1 makes the LayoutElement ignore its
							// preferred height, so the section takes its content's natural height.
							_layoutElement.preferredHeight = -1;
						}
						else
						{
							_layoutElement.preferredHeight = _MinHeight;
						}
					}
					else if (_accordion.TransitionType == UIAccordion.Transition.Tween)
					{
						if (state)
						{
							if (ExpendTween != null)
							{
								// The expand tween ends at the natural height measured now, so it
								// fits content whose size has changed.
								ExpendTween.MainTweenData.ToFloat = GetExpandedHeight();
								ExpendTween.PlayGroup();
							}
						}
						else
						{
							if (CollapseTween != null)
							{
								// The collapse tween starts from the current natural height and
								// runs toward its configured target.
								CollapseTween.MainTweenData.FromFloat = GetExpandedHeight();
								CollapseTween.PlayGroup();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears the preferred height just long enough for LayoutUtility to report the natural
		/// height, then restores it, so the visible height is left as it was.
		/// </summary>
		protected float GetExpandedHeight()
		{
			float prefSize = _layoutElement.preferredHeight;
			_layoutElement.preferredHeight = -1;

			float expendHeight = LayoutUtility.GetPreferredHeight(_rectTransform);
			_layoutElement.preferredHeight = prefSize;

			return expendHeight;
		}
	}
}
