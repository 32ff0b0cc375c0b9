/*
 * Base behaviour for tutorial popups. It fills a localized title and body, exposes Completed and
 * Dismissed events, and destroys the popup's parent object when approved or dismissed. Awake and
 * OnDestroy set and clear TutorialController.IsShowingTutorialPopup so other code can tell a popup
 * is open. Pressing Escape dismisses the popup when _canDismiss allows it; otherwise it approves
 * the popup if HasApprovalPopup is set.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Model;
using UnityEngine.Events;
using TMPro;

namespace PRIDEREN.View
{
	public class UGUITutorialPopupGenericView : MonoBehaviour 
	{
		public TextMeshProUGUI _tutoTitle;
		public TextMeshProUGUI _tutoText;
		public bool _canDismiss;

		private bool _hasApprovalPopup = false;
		private UnityEvent _completed = new UnityEvent();
		private UnityEvent _dismissed = new UnityEvent();

		public void SetTitle(string locKey, List<string> lParams = null)
		{
			// A null or empty key leaves the current title untouched rather than blanking it.
			if(null != _tutoTitle && !string.IsNullOrEmpty(locKey))
			{
				_tutoTitle.text = DescriptionGenerator.ParseLocalizationVariables(locKey, lParams, true);
			}
		}

		public void SetText(string locKey, List<string> lParams = null)
		{
			if(null != _tutoText && !string.IsNullOrEmpty(locKey))
			{
				_tutoText.text = DescriptionGenerator.ParseLocalizationVariables(locKey, lParams, true);
			}
		}

		public bool HasApprovalPopup
		{
			get
			{
				return _hasApprovalPopup;
			}
			set
			{
				_hasApprovalPopup = value;
			}
		}
		public UnityEvent Completed
		{
			get
			{
				return _completed;
			}
		}
		public UnityEvent Dismissed
		{
			get
			{
				return _dismissed;
			}
		}

		public void OnApprovalClicked()
		{
            _completed.Invoke();
			// Destroying the parent removes the whole popup container, this object included, so
			// OnDestroy then clears the showing flag.
			Destroy(transform.parent.gameObject);
		}

		public void OnDismiss()
		{
			// When dismissal is not allowed the call does nothing: no event fires and the popup
			// stays.
			if(_canDismiss)
			{
                _dismissed.Invoke();
				Destroy(transform.parent.gameObject);
			}
		}

		protected virtual void Update()
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				if(_canDismiss)
				{
					OnDismiss();
				}
				else if(_hasApprovalPopup)
				{
					OnApprovalClicked();
				}
			}
		}

        private void Awake()
        {
            TutorialController.IsShowingTutorialPopup = true;
        }

        private void OnDestroy()
        {
            TutorialController.IsShowingTutorialPopup = false;
        }
    }
}
