/*
 * Tester-only debug mode. Bolas is true only when the profile's Tester flag is set and GodPharaoh
 * is on. GodPharaoh is stored in PlayerPrefs and is toggled by holding any key for more than 4 s
 * while the settings scene is loaded. Initialize subscribes to profile updates and loads the
 * stored flag. Every change notifies OnBolasChanged listeners, such as NicolObject. The static
 * Setup helpers use the mode to color product buttons by availability, and to make them open a
 * popup listing date ranges and segments. OnGUI shows a corner label while the mode is on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Localization;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace PRIDEREN.Service {

	public class Nicol : MonoBehaviour {
		private static readonly GUIContent EnabledContent = new GUIContent("NICOL MODE");

		/// <summary>
		/// Raised when the Tester-driven flag changes, and again when the hold gesture flips
		/// GodPharaoh.
		/// </summary>
		public static event System.Action OnBolasChanged;
		
		private bool _bolas;
		private bool m_bGodPharaoh;
		
		protected void Update() {
			// This checks the raw Tester flag, not Bolas. That lets a tester use the hold gesture
			// to switch GodPharaoh on while Bolas is still false.
			if (_bolas) {
				ScorpionsSting();
			}
		}
		
		public bool Bolas {
			// Bolas needs both flags. The setter only changes the Tester part, and it raises the
			// event only when that value actually changes.
			get { return _bolas && GodPharaoh; }
			private set {
				if (_bolas != value) {
					_bolas = value;
					if (OnBolasChanged != null) {
						OnBolasChanged();
					}
				}
			}
		}
		
		public void Initialize() {
			ApplicationContextProxy.UserProfile.OnInfoUpdated += OnProfileUpdated;
            // Restores GodPharaoh from the previous session. The GodPharaoh setter writes to the
            // same key.
            m_bGodPharaoh = PlayerPrefsX.GetBool("Nicol.Bolas.GodPharaoh"); 
		}
		
		
		void OnDestroy() {
			
			// Unsubscribes only while the context proxy still exists.
			if (ApplicationContextProxy.Exists)
			{
				ApplicationContextProxy.UserProfile.OnInfoUpdated -= OnProfileUpdated;
			}
		}
		
		private void OnProfileUpdated() {
			Bolas = ApplicationContextProxy.UserProfile.Tester;
		}
				
		public static string ParseDates(List<DateRange> dates) {
			// dateString starts as null so an empty list can be told apart from a filled one. The
			// first entry turns it into an empty string, and each later entry adds a newline
			// first.
			string dateString = null;
            for (int i = 0; i < dates.Count; ++i)
			{
                if (dateString == null) dateString = string.Empty;
                else dateString += "\n";

                string displayText;
                GameDebugUtils.RelativeDateType dateType;
                GameDebugUtils.GetDateRangeRelativeDisplay(dates[i], out displayText, out dateType);
                // Each range is wrapped in a rich-text color for past, current or future. With two
                // ranges, for example, there are two colored blocks, each followed by a dashed
                // separator.
                if (dateType == GameDebugUtils.RelativeDateType.Past)
                {
                    dateString += "<color=#999999>";
                }
                else if (dateType == GameDebugUtils.RelativeDateType.Now)
                {
                    dateString += "<color=green>";
                }
                else if (dateType == GameDebugUtils.RelativeDateType.Future)
                {
                    dateString += "<color=#FF8000>";
                }

                dateString += string.Format("Start: {0}\n", NetworkTime.UnixTimeStampToDateTime(dates[i].StartDate));
                dateString += string.Format("End: {0}\n", NetworkTime.UnixTimeStampToDateTime(dates[i].EndDate));
                dateString += string.Format("{0}\n", displayText);
                dateString += "</color>";
                dateString += "-------\n";
            }
            // A list with no ranges produces "Always Available".
            if (dateString == null) dateString = "Always Available";
            return dateString;
        }

        public static void Setup(GameObject pGameObject, Product pProduct, MainMenuEventDispatcher pMainMenuEventDispatcher, DateRange pComingSoonRange = null)
        {
			string sName = pProduct.Name;
			List<DateRange> lDates = pProduct.Dates;
			List<SegmentData> lVisibleSegments = pProduct.VisibleSegments;
			// Reads the product's name, dates and visible segments, and forwards them to the main
			// Setup overload.
			Setup(pGameObject, sName, lDates, pMainMenuEventDispatcher, pComingSoonRange, lVisibleSegments);
		}
		
		public static void Setup(GameObject pGameObject, string sName, List<DateRange> lDates, MainMenuEventDispatcher pMainMenuEventDispatcher, DateRange pComingSoonRange = null, List<SegmentData> lVisibleSegments = null)
        {
			Nicol pNicol = ApplicationContextProxy.Nicol;
			// Does nothing unless the mode is on, so buttons keep their normal look for everyone
			// else.
			if (!pNicol.Bolas) return;
			
			// Inactive children are included because NicolObject deactivates itself while the mode
			// is off.
			Button pButton = pGameObject.GetComponentInChildren<NicolObject>(true).GetComponent<Button>();
			if (pButton != null)
			{
				Graphic pGraphic = pButton.GetComponent<Graphic>();
				if (pGraphic != null)
				{
					bool bIsActive = true;
					bool bComingSoon = false;
					// With no dates the product counts as active. Visible segments narrow that
					// further: the user must also carry a matching tag.
					if (lDates != null && lDates.Count > 0)
					{
						bIsActive = NetworkTime.IsInDateRangeList(lDates);
						if (pComingSoonRange != null)
						{
							bComingSoon = NetworkTime.IntersectsDateRanges(pComingSoonRange, lDates);
						}
					}
					if (lVisibleSegments != null)
					{
						bIsActive &= ApplicationContextProxy.UserProfile.HasTag(lVisibleSegments);
					}

					if (pComingSoonRange != null)
					{
						// Colors: green if active. If a coming-soon range is given: orange when
						// the product is inactive but its dates intersect that range, and red
						// otherwise.
						pGraphic.color = bIsActive ? Color.green : (bComingSoon ? new Color(1.0f, 0.5f, 0.0f) : Color.red);
					}
					else
					{
						pGraphic.color = bIsActive ? Color.green : Color.red;
					}
				}
				// Old listeners are removed first, so calling Setup again on the same button does
				// not stack popups.
				pButton.onClick.RemoveAllListeners();
				pButton.onClick.AddListener(() => 
				{
					// The popup text is built at click time, so the past, now and future labels
					// match the moment of the click.
					string sDatesString = ParseDates(lDates ?? new List<DateRange>());
					{
						string sSegmentsString = string.Empty;
						if (lVisibleSegments != null && lVisibleSegments.Count > 0)
						{
							sSegmentsString = "Visible Segments:\n" + GameDebugUtils.GetSegmentDataDisplay(lVisibleSegments, true);
							sSegmentsString += "\n------------\n";
						}
						// Format indices put the localized name first, then the segment block
						// ({2}), then the dates ({1}).
						sDatesString = string.Format("{0}\n------------\n{2}{1}", Localization.GetString(sName), sDatesString, sSegmentsString);
					}
                    pMainMenuEventDispatcher.Parameter = new GenericPopupParameters() {Layout = "NicolInfoPopup", Title = "Nicol Mode Dates (UTC)", Desc = sDatesString};
					pMainMenuEventDispatcher.TriggerEvent(MainMenuEvents.DisplayGenericPopup);
				});			
			}
		}

        public bool GodPharaoh
        {
            get { return m_bGodPharaoh; }
            set 
            {
                // PlayerPrefs is written only when the value changes. The log line runs on every
                // assignment.
                if (m_bGodPharaoh != value)
                {
                    m_bGodPharaoh = value;
                    PlayerPrefsX.SetBool("Nicol.Bolas.GodPharaoh", value);
                }

                if (value)
                {
                    Debug.Log("Enabled");
                    
                }
                else
                {
                    Debug.Log("Disabled");
                }                
            }
        }

        protected void ScorpionsSting()
        {
            if (Input.anyKeyDown)
            {
                // The gesture only starts while the settings scene is loaded. Each new key press
                // restarts the hold timer.
                if (SceneManager.GetSceneByName("scene_UI_Settings").isLoaded)
                {
                    StopAllCoroutines();
                    StartCoroutine(_ScorpionsSting());                
                }
            }
        }

        protected IEnumerator _ScorpionsSting()
        {
            float fStart = Time.realtimeSinceStartup;
            // Polls once per frame while any key is held. Releasing all keys before 4 s of real
            // time ends the coroutine with no change. Unscaled time is used, so the time scale
            // does not affect it.
            while (Input.anyKey)
            {
                yield return null;
                float fDif = Time.realtimeSinceStartup - fStart;
                if (fDif > 4)
                {
                    GodPharaoh = !GodPharaoh;
                    if (OnBolasChanged != null)
                    {
                        // The event fires here even though the Tester flag is unchanged, because
                        // Bolas also depends on GodPharaoh.
                        OnBolasChanged();
                    }
                    break;
                }
            }
            yield break;
        }
        private void OnGUI()
        {
            if (Bolas)
            {

                // The flexible spaces push the label into the bottom-right corner of the screen.
                using (new GUILayout.AreaScope(new Rect(0f, 0f, Screen.width, Screen.height)))
                {
                    using (new GUILayout.HorizontalScope())
                    {
                        GUILayout.FlexibleSpace();
                        using (new GUILayout.VerticalScope())
                        {
                            GUILayout.FlexibleSpace();
                            GUILayout.Label(EnabledContent, GUILayout.ExpandWidth(false), GUILayout.ExpandHeight(false));
                        }
                    }
                }
            }
        }
	}
}
