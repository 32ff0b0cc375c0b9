/*
 * Shows a popup that lists encounters as node views built from the event UI factory under
 * m_tOptionParent. Callers set the texts and the confirm, close and per-frame callbacks. A node
 * click selects an encounter only while both a confirm callback and SetAllowSelect(true) are in
 * place. Confirm passes the current selection, which may be null, to the callback and then closes.
 * Clear runs on Awake and OnDisable, so every time the popup is shown it has to be configured
 * again.
 */
using System;
using System.Collections.Generic;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using Solmevio.Utils;
using UnityEngine;
using UnityEngine.UI;
using Lorrorio;
using TMPro;

namespace PRIDEREN.View
{
	public class EventDuelDecksTeamPopupView : AutoReferenceMonoBehaviour
	{
		[Header("EventDuelDecksSelectTeamView")]
		[SerializeField]
		protected TextMeshProUGUI m_textTitle;
		[SerializeField]
		protected TextMeshProUGUI m_textDescription;
		[SerializeField]
		protected TextMeshProUGUI m_textBottom;

		[SerializeField]
		protected TextMeshProUGUI m_textButtonConfirm;
		[SerializeField]
		protected TextMeshProUGUI m_textButtonCancel;

		[SerializeField]
		protected Button m_buttonCancel;

		[SerializeField]
		protected Transform m_tOptionParent;

		private Action<Encounter> m_delOnConfirm;
		private Action m_delOnClose;
		private Action<EventDuelDecksTeamPopupView> m_delOnUpdate;
        
		/// <summary>
		/// Set by SetSelectedOption and SetStaticSelection, reset by Clear and SetNodeOptions, and
		/// handed to the confirm callback.
		/// </summary>
		private Encounter m_pSelectedOption;

		private Vector3 m_vOptionParentInitialPosition;

		private bool m_bAllowSelect = false;

		/// <summary>
		/// The popup owns these views and destroys them on the next SetNodeOptions call.
		/// </summary>
		private readonly List<FightingNodesView> m_lPlaneswalkerViews = new List<FightingNodesView>();
        
		/// <summary>
		/// The initial position must be captured before Clear, because Clear calls
		/// SetOptionsCenter(false), which writes that stored position back.
		/// </summary>
		protected void Awake()
		{
			if(m_tOptionParent != null)
			{
				m_vOptionParentInitialPosition = m_tOptionParent.localPosition;
			}

			Clear();
		}

		protected void Update()
		{
			if(m_delOnUpdate != null)
			{
				m_delOnUpdate(this);
			}
		}

		/// <summary>
		/// Clearing on disable drops the confirm and update callbacks and resets the texts. The
		/// close callback, confirm and cancel texts and node views survive.
		/// </summary>
		protected void OnDisable()
		{
			Clear();
		}

		public void Clear()
		{
			m_pSelectedOption = null;

			SetOnConfirm(null);
			SetDescription(string.Empty);
			SetTitle(string.Empty);
			SetBottomText(string.Empty);
			SetOptionsCenter(false);
			SetCancelButtonVisible(true);
			SetAllowSelect(false);
			SetOnUpdate(null);
		}

		public void SetNodeOptions(List<Encounter> lEncounters, bool bShowMissionProgress)
		{
			// SetNodeOptions leaves every button non-interactable, so SetOnConfirm must be called
			// after it. SetOnConfirm only updates views that already exist.
			m_pSelectedOption = null;

			foreach(FightingNodesView pPlaneswalkerView in m_lPlaneswalkerViews)
			{
				Destroy(pPlaneswalkerView.gameObject);
			}

			m_lPlaneswalkerViews.Clear();

			int nEncounterCount = lEncounters.Count;
			for(int i = 0; i < nEncounterCount; ++i)
			{
                Encounter pEncounter = lEncounters[i];

				GameObject pDuelDecksNodeView = EventUIFactory.Instance.CreateDuelDecksNodeView();
				FightingNodesView pNodeView = pDuelDecksNodeView.GetComponent<FightingNodesView>();

				// Passing false keeps the prefab's local position, rotation and scale instead of
				// preserving its world placement.
				pNodeView.transform.SetParent(m_tOptionParent, false);
				pNodeView.transform.localScale = Vector3.one;

				pNodeView.EncounterInfo = pEncounter;

				m_lPlaneswalkerViews.Add(pNodeView);

				if(pNodeView.ChargeCounter != null)
				{
					pNodeView.ChargeCounter.SetActive(false);
				}

				if(pNodeView.ContentNotSelected != null)
				{
					pNodeView.ContentNotSelected.SetActive(false);
				}
				// Only encounters with a static planeswalker rule get art, a name and a colored
				// full radial; other nodes keep the prefab's defaults.
				EncounterSpecialRuleData pSpecialRule = pEncounter.GetSpecialRuleByType(EncounterSpecialRulesType.StaticPlaneswalker);

				Planeswalker pPlaneswalker = null;
				if(pSpecialRule != null)
				{
					pPlaneswalker = new Planeswalker(ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>().GetPlaneswalker(pSpecialRule.Planeswalker.StaticId), pSpecialRule.Planeswalker, false);
					ArtManager.RequestRawImageSprite(pPlaneswalker.ArtMenu, pNodeView.Background, ArtManager.GetPlaneswalkerArtPath(pPlaneswalker.Data.Series, pPlaneswalker.ArtMenu));

					if(pNodeView.TextName != null)
					{
						pNodeView.TextName.text = Lorrorio.Localization.Localization.GetString(pPlaneswalker.LocalizedName);
						pNodeView.TextName.gameObject.SetActive(true);
					}

					Color pColor = ManaUtilities.GetCardColor(pPlaneswalker.Data.Mana);
					pNodeView.Radial.color = pColor;
					pNodeView.Radial.fillAmount = 1.0f;

					if(pNodeView.BackRadial != null)
					{
						pNodeView.BackRadial.color = pColor;
					}
				}

				if(bShowMissionProgress && pNodeView.CompletedObjectives != null)
				{
					pNodeView.CompletedObjectives.gameObject.SetActive(true);
					pNodeView.CompletedObjectives.SetTotal(pEncounter.ObjectiveCount);
					pNodeView.CompletedObjectives.SetCompletedCount(pEncounter.CompletedObjectiveCount);
				}

				pNodeView.MainButton.onClick.RemoveAllListeners();
				pNodeView.MainButton.interactable = false;

				// Clicks are wired only in selection mode and only for unlocked encounters.
				// pEncounter is declared inside the loop, so each lambda captures its own
				// encounter.
				if(!bShowMissionProgress && pEncounter.Unlocked)
				{
					pNodeView.MainButton.onClick.AddListener(
						()=>
						{
							SetSelectedOption(pEncounter);
						} );
				}
			}
		}

		public void SetAllowSelect(bool bAllowSelect)
		{
			m_bAllowSelect = bAllowSelect;
		}

		/// <summary>
		/// The call is ignored without a confirm callback or while selection is off. Otherwise it
		/// shows BackRadial only on views whose encounter Id matches and hides it on the rest.
		/// </summary>
		public void SetSelectedOption(Encounter pEncounter)
		{
			if(m_delOnConfirm == null) return;
			if(!m_bAllowSelect) return;

			m_pSelectedOption = pEncounter;

			foreach(FightingNodesView pPlaneswalkerView in m_lPlaneswalkerViews)
			{
				bool bSelected = false;
				if(pPlaneswalkerView.EncounterInfo.Id == pEncounter.Id)
				{
					bSelected = true;
				}

				if(pPlaneswalkerView.BackRadial != null)
				{
					pPlaneswalkerView.BackRadial.gameObject.SetActive(bSelected);
				}
			}
		}

		/// <summary>
		/// Unlike SetSelectedOption, this ignores m_bAllowSelect and the confirm callback and never
		/// hides marks already shown. A null argument marks every unlocked encounter and leaves
		/// m_pSelectedOption unchanged.
		/// </summary>
		public void SetStaticSelection(Encounter pEncounter)
		{
			// If an encounter is being passed in, highlights the selected planeswalker
			if(pEncounter != null)
			{
				m_pSelectedOption = pEncounter;

				foreach(FightingNodesView pPlaneswalkerView in m_lPlaneswalkerViews)
				{
					if(pPlaneswalkerView.EncounterInfo.Id == pEncounter.Id)
					{
						if(pPlaneswalkerView.ContentArrowView != null)
						{
							pPlaneswalkerView.ContentArrowView.gameObject.SetActive(true);
						}
						else if(pPlaneswalkerView.ContentNotSelected != null)
						{
							pPlaneswalkerView.ContentNotSelected.SetActive(false);
						}
					}
				}
                
			}
			else
			{
				foreach(FightingNodesView pPlaneswalkerView in m_lPlaneswalkerViews)
				{
					if(pPlaneswalkerView.EncounterInfo.Unlocked)
					{
						if(pPlaneswalkerView.ContentArrowView != null)
						{
							pPlaneswalkerView.ContentArrowView.gameObject.SetActive(true);
						}
						else if(pPlaneswalkerView.ContentNotSelected != null)
						{
							pPlaneswalkerView.ContentNotSelected.SetActive(false);
						}
					}

				}
			}
            
		}

		/// <summary>
		/// Existing node buttons become interactable exactly when a callback is given, so passing
		/// null also locks them.
		/// </summary>
		public void SetOnConfirm(Action<Encounter> delOnConfirm)
		{
			m_delOnConfirm = delOnConfirm;

			foreach(FightingNodesView pPlaneswalkerView in m_lPlaneswalkerViews)
			{
				if(delOnConfirm != null)
				{
					pPlaneswalkerView.MainButton.interactable = true;
				}
				else
				{
					pPlaneswalkerView.MainButton.interactable = false;
				}

			}
		}

		public void SetOnClose(Action delOnClose)
		{
			m_delOnClose = delOnClose;
		}

		public void SetOnUpdate(Action<EventDuelDecksTeamPopupView> delOnUpdate)
		{
			m_delOnUpdate = delOnUpdate;
		}

		/// <summary>
		/// A close callback replaces the default hide, so when one is set this class does not
		/// deactivate the popup.
		/// </summary>
		public void ClosePopup()
		{
			if(m_delOnClose != null)
			{
				m_delOnClose();
			}
			else
			{
				gameObject.SetActive(false);
			}
		}

		public void SetOptionsCenter(bool bCenter)
		{
			// Centering moves the option row to its parent's local origin, and uncentering
			// restores the position captured in Awake.
			if(m_tOptionParent != null)
			{
				if(bCenter)
				{
					m_tOptionParent.localPosition = Vector3.zero;
				}
				else
				{
					m_tOptionParent.localPosition = m_vOptionParentInitialPosition;
				}
			}
		}

		public void SetTitle(string sText)
		{
			if(m_textTitle != null)
			{
				m_textTitle.text = sText;
			}
		}

		public void SetDescription(string sText)
		{
			if(m_textDescription != null)
			{
				m_textDescription.text = sText;
			}
		}

		public void SetBottomText(string sText)
		{
			if(m_textBottom != null)
			{
				m_textBottom.text = sText;
			}
		}

		public void SetConfirmText(string sText)
		{
			if(m_textButtonConfirm != null)
			{
				m_textButtonConfirm.text = sText;
			}
		}

		public void SetCancelText(string sText)
		{
			if(m_textButtonCancel != null)
			{
				m_textButtonCancel.text = sText;
			}
		}

		public void SetCancelButtonVisible(bool bVisible)
		{
			if(m_buttonCancel != null)
			{
				m_buttonCancel.gameObject.SetActive(bVisible);
			}
		}

		public void OnClickClose()
		{
			ClosePopup();
		}

		/// <summary>
		/// The callback may receive null when nothing was selected, and the popup closes whether or
		/// not a callback exists.
		/// </summary>
		public void OnClickConfirm()
		{
			if(m_delOnConfirm != null)
			{
				m_delOnConfirm(m_pSelectedOption);
			}

			ClosePopup();
		}

		public void OnClickCancel()
		{
			ClosePopup();
		}
	}
}
