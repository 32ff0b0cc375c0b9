/*
 * Builds a configurable popup whose buttons and option toggles come from a serialized list of text
 * keys, and sends their clicks to a GenericPopupEventDispatcher. Start runs once. It instantiates
 * one prefab per key into the layout context's containers and links each resulting Button or
 * Toggle to an event. It then turns on the first toggle, fills in the texts and calls OnShowPopup.
 * The public Update*Key methods only set a dirty flag, and the next Update reapplies all texts.
 * Each frame, Update also rewrites the optional expiration countdown and calls the OnUpdatePopup
 * hook for subclasses.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Lorrorio.Localization;
using PRIDEREN.Events;
using PRIDEREN.PresentationHelpers;
using Lorrorio.Core.Extensions;
using TMPro;
using System;
using PRIDEREN.Data;
using Solmevio.Utils;

namespace PRIDEREN.View
{
	[RequireComponent(typeof(GenericPopupLayoutContext))]
	public class UGUIGenericPopupView : MonoBehaviour
	{
		[SerializeField]
		private string _titleKey;
		[SerializeField]
		private string _descKey;
		[SerializeField]
		private List<string> _buttonKeys;
		[SerializeField]
		private GenericPopupEventDispatcher _eventDispatcher;
		[SerializeField]
		private Text _expirationTimer;
		[SerializeField]
		private GameObject[] _images;
		[SerializeField]
		private TextMeshProUGUI[] m_vButtonTexts;
        [SerializeField]
        private BoosterView m_pBoosterView;

		private GenericPopupLayoutContext _layoutContext;
		/// <summary>
		/// Filled in key order but only for keys that produced a Selectable. UpdateView pairs
		/// _buttons[i] with _buttonKeys[i] by position.
		/// </summary>
		private List<UnityEngine.UI.Selectable> _buttons;
        private bool _dirty;
		private DateTime _endDate;
        /// <summary>
        /// False until the first Start finishes, so an OnEnable that runs before Start does not
        /// call OnShowPopup a second time.
        /// </summary>
        private bool m_bInitialized = false;

		protected virtual void OnEnable()
		{
			if(m_bInitialized == true)
			{
				OnShowPopup ();
			}
		}

		void Start()
		{
			_layoutContext = GetComponent<GenericPopupLayoutContext>();
			_buttons = new List<UnityEngine.UI.Selectable>();

            Toggle toggleToInit = null;

			for(int i = 0; i < _buttonKeys.Count; ++i)
			{
				GenericPopupEvents eventType;
                GameObject prefab = null;
				
				string key = _buttonKeys[i];

                GameObject button = null;
                Transform parent = null;

				// Enum.IsDefined with a string compares member names exactly, including case.
				if (key != null && Enum.IsDefined(typeof(GenericPopupEvents), key))
				{
                    eventType = RenrenorGeneralUtility.ConvertEnum<GenericPopupEvents>(key);
				}
				else
				{
					// A key that is not an event name uses its position, so the third key becomes
					// event value 2.
					eventType = (GenericPopupEvents)i;
				}

                if ( eventType == GenericPopupEvents.Option0 || eventType == GenericPopupEvents.Option1)
                {
                    parent = _layoutContext.OptionContainer;
                    prefab = _layoutContext.OptionPrefab;    
                }
                else
                {
                    parent = _layoutContext.ButtonContainer;
                    if (eventType == GenericPopupEvents.Confirm)
				    {
					    prefab = _layoutContext.ButtonConfirmPrefab;
				    }
				    else if(i == _buttonKeys.Count - 1)
				    {
					    prefab = _layoutContext.ButtonConfirmPrefab;
				    }
				    else
				    {
					    prefab = _layoutContext.ButtonPrefab;
				    }
                }
				
				if(_layoutContext != null && prefab != null)
				{
					button = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
				}
				
				if(_layoutContext != null && button != null)
				{
                    // The false argument keeps the prefab's local layout values instead of its
                    // world position.
                    button.transform.SetParent(parent, false);
					Selectable currentButton = button.GetComponentInChildren<Selectable>();

					if(currentButton != null)
					{
						_buttons.Add(currentButton);
                        if (currentButton is Button)
                        {
                            (currentButton as Button).onClick.AddListener(() => 
							
                                {
                                    _eventDispatcher.TriggerEvent(eventType); 
                                });
                        }
                        else if(currentButton is Toggle)
                        {
                            // Set the first option as selected
                            if (toggleToInit == null)
                            {
                                toggleToInit = currentButton as Toggle;
                            }

                            (currentButton as Toggle).onValueChanged.AddListener((bool bValue) => {
                                // Only a toggle being switched on raises the event. Turning the
                                // others off in SetOptionSelected calls this with false, which
                                // does nothing.
                                if (bValue)
                                {
                                    SetOptionSelected(currentButton);
                                    _eventDispatcher.TriggerEvent(eventType);
                                }

                            });
                        }
					}
				}
			}

            // Init the first toggle control
            if(toggleToInit != null)
            {
                toggleToInit.isOn = true;
                // Invoke runs the listener directly, so the option is selected and its event sent
                // even if the toggle was already on.
                toggleToInit.onValueChanged.Invoke(true);
            }

            UpdateView();
            if (m_bInitialized == false)
            {
                OnShowPopup();
                m_bInitialized = true;
            }
		}

        // Update is called once per frame
        void Update()
        {
            if (_dirty)
            {
                UpdateView();
            }

			if(_expirationTimer != null)
			{   
				// With no ShowExpirationTimer call, _endDate keeps its default value, the span is
				// negative and the "ends soon" text is shown.
				TimeSpan timeSpan = _endDate - NetworkTime.UtcTime();

				string sTime = string.Format("{0:00}:{1:00}:{2:00}", 
						Mathf.FloorToInt((float)timeSpan.TotalHours), 
						timeSpan.Minutes, 
						timeSpan.Seconds);

				if(timeSpan.TotalSeconds > 0)
				{
					// The localized string is used as a format string and receives the hh:mm:ss
					// text as argument 0.
					_expirationTimer.text = string.Format(Localization.GetString("Maintenance_Ends_In"), sTime);
				}
				else
				{
					_expirationTimer.text = Localization.GetString("Maintenance_Ends_Soon");
				}
			}

            OnUpdatePopup();
		}

		public void ShowExpirationTimer(DateTime endDate)
		{
			if(_expirationTimer != null)
			{
				_endDate = endDate;
			}
		}

        /// <summary>
        /// Makes the toggles act as a radio group. The chosen toggle is made non-interactable so it
        /// cannot be switched off, and every other toggle is re-enabled and turned off.
        /// </summary>
        private void SetOptionSelected(Selectable pToggle)
        {
            foreach (Selectable selectable in _buttons)
            {
                Toggle toggle = selectable as Toggle;
                if (toggle != null)
                {
                    if (selectable == pToggle)
                    {
                        toggle.isOn = true;
                        toggle.interactable = false;
                    }
                    else
                    {
                        toggle.interactable = true;
                        toggle.isOn = false;
                    }
                }
            }
        }

        private void UpdateView()
		{
            if (!string.IsNullOrEmpty(_titleKey))
			    UIHelpers.Text_SetText(_layoutContext.Title, _titleKey);
            if (!string.IsNullOrEmpty(_descKey))
			    UIHelpers.Text_SetText(_layoutContext.Text, _descKey);

			for(int i = 0; i < _buttons.Count && i < _buttonKeys.Count; ++i)
			{
				var key = _buttonKeys[i];

				// An empty key hides its control instead of removing it, so positions stay aligned
				// with _buttonKeys.
				if(string.IsNullOrEmpty(key))
				{
					_buttons[i].gameObject.SetActive(false);
				}
				else
				{
					_buttons[i].gameObject.SetActive(true);
				
					var text = _buttons[i].GetComponentInChildren<TextMeshProUGUI>();

                    if (text == null)       // Try to find the TMP on the parent (special case for toggle)
                    {
                        // Toggle prefabs can keep their label outside the Selectable's hierarchy,
                        // so the search moves up to the parent.
                        text = _buttons[i].transform.parent.GetComponentInChildren<TextMeshProUGUI>();
                    }

                    // Localized labels take the key and resolve it themselves; other labels go
                    // through UIHelpers.Text_SetText with the key.
                    if (text != null && text.GetComponent<LocalizedTextMeshProUGUI>())
                        text.GetComponent<LocalizedTextMeshProUGUI>().SetTextKey(_buttonKeys[i]);
                    else
                        UIHelpers.Text_SetText(text, _buttonKeys[i]);
				}
			}

            _dirty = false;
		}

        public void UpdateTitleKey(string titleKey)
        {
            _titleKey = titleKey;
            _dirty = true;
        }

        public void UpdateDescKey(string descKey)
        {
            _descKey = descKey;
            _dirty = true;
        }

        public void UpdateButtonKey(string buttonKey, int buttonIndex)
        {
            // An index at or past the key count is ignored.
            if (buttonIndex < _buttonKeys.Count)
            {
                _buttonKeys[buttonIndex] = buttonKey;
                _dirty = true;
            }
        }

        public void ClosePopup()
        {
            OnClosePopup();
        }

        public void SetImage(string targetName)
        {
			if (string.IsNullOrEmpty(targetName))
			{
				// An empty name hides every image. A name that matches no image also ends with all
				// of them hidden.
				_images.SetAllActive(false);
			}
			else
			{
				for(int i = 0; i < _images.Length; ++i)
				{
					_images[i].SetActive(_images[i].name == targetName);
				}
			}
        }

		public void SetTextButton(int iIndex, string sText)
		{
			if(m_vButtonTexts == null) return;
			// Out-of-range indices are ignored silently. These texts are separate from the labels
			// set from _buttonKeys.
			if(iIndex < 0 || iIndex >= m_vButtonTexts.Length) return;

			m_vButtonTexts[iIndex].text = sText;
		}

        public void SetFormatType(FormatType eFormatType)
        {
            if (m_pBoosterView != null)
            {
                m_pBoosterView.SetFormat(eFormatType);
            }
        }

        public void TriggerEvent(string sEvent)
        {
            // Close is passed as the fallback value for strings that do not name an event.
            var eTriggerEvent = RenrenorGeneralUtility.ConvertEnum<GenericPopupEvents>(sEvent, GenericPopupEvents.Close);
            _eventDispatcher.TriggerEvent(eTriggerEvent);
        }


		protected virtual void OnShowPopup()
		{
		}

		protected virtual void OnUpdatePopup()
		{
			
		}

        /// <summary>
        /// The default close reports Button0 to the dispatcher. Subclasses can override it to
        /// report something else.
        /// </summary>
        protected virtual void OnClosePopup()
        {
            _eventDispatcher.TriggerEvent(GenericPopupEvents.Button0);
        }
    }
}
