/*
 * Evergreen icon that, when given a card id, opens a temporary enlarged preview of that card
 * instead of the base description. ShowDescription hands off to ShowCardDetail. That method builds
 * a Card from the card database and creates a backdrop and a card view under this transform.
 * ShowCard then animates the view to the screen centre and wires taps on the backdrop and the card
 * to dismiss. HideCard animates the view back and destroys both objects. The backdrop and card
 * view fields are shared between these steps, and a null backdrop marks that no preview is open or
 * that one is already closing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using PRIDEREN.Controller;
using PRIDEREN.Context;
using PRIDEREN.Data;
using Lorrorio.Core;
using Lorrorio.UI;
using PRIDEREN.Events;
using PRIDEREN.Model;

namespace PRIDEREN.View
{
	public class UGUIPlaneswalkerStateView : UGUIEvergreenIconView
	{
		/// <summary>
		/// When empty, the icon falls back to the base description behaviour.
		/// </summary>
		[SerializeField]
		private string m_sCardIdToShow;
		private UGUICardView m_pCardView;
		private GameObject m_pBackdrop;

		private Transform m_tCenter;

		public override void ShowDescription(bool show)
		{
			// With a card id set, the preview opens only during the human player's Main phase; the
			// show argument is ignored on this path, and nothing happens in other phases.
			if(string.IsNullOrEmpty(m_sCardIdToShow) == false)
			{
				if(GameController.Instance.GetHumanPlayer().Player.Phase == Phase.Main)
				{
					ShowCardDetail(m_sCardIdToShow);
				}
			}
			else
			{
				base.ShowDescription(show);
			}
		}

		protected void ShowCardDetail(string sCardId)
		{
			ICardDatabase _cardDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>();
			
			// Returns quietly when the database or the card entry is missing, so no objects are
			// created.
			if(null == _cardDatabase)
			{
				return ;
			}

			Entity entityData = _cardDatabase.GetCard(sCardId);
			
			if(null == entityData)
			{
				return ;
			}
			
			Card card = CardFactory.CreateCard(entityData);

			if(null != card)

			{
				// The centre node is looked up by name once and then cached.
				if(null == m_tCenter)
				{
					m_tCenter = GameObject.Find("ScreenCenterNode").transform;
				}

				GameObject backdrop = Instantiate<GameObject>(GameContext.Instance.BackdropPrefab);
				RectTransform backdropTransform = backdrop.transform as RectTransform;
				
				UGUICardView cardView = SingletonBehaviour<UGUIViewFactory>.Instance.CreateVisibleCardView();
				// The backdrop is parented to this icon and sized 4000 by 4000 so it spreads well
				// past the icon to catch dismiss taps.
				backdropTransform.SetParent(transform, false);
				backdropTransform.SetWidth(4000);
				backdropTransform.SetHeight(4000);
				
				cardView.SetCard(card);
				cardView.SetVisible(true);

				cardView.SetTitle(DescriptionGenerator.GetTitleLocalized(card));
				cardView.SetRarity(card.Data.Series, card.Data.Rarity);
				cardView.SetColor(card.GetComponent<Mana>().Cost);
				cardView.SetDescription(DescriptionGenerator.GetDescriptionLocalized(card), false);
				cardView.SetTypes(card.Data.Types);
				cardView.SetFullscreenTitle(DescriptionGenerator.GetFullscreenTitleLocalized(card));
				cardView.SetCardArt(card.GetComponent<CardArt>());
				cardView.SetVisible(false);
				
				CardArt cardArt = card.GetComponent<CardArt>();
				cardView.SetCardArt(cardArt);
				cardView.SetBackground(cardArt.Data, card.Data.Series);
									
				cardView.SetToHandSize();
				cardView.SetExileButtonVisibility(false);
				cardView.SetTransformButtonVisibility(false);

				// Parented after the backdrop, so the card view is the later sibling and UGUI
				// draws it on top.
				cardView.transform.SetParent(transform, false);
				cardView.transform.localScale = Vector3.one;
				cardView.transform.localPosition = Vector3.zero;
				cardView.SetVisible(true);
				cardView.SetPlaneswalkerStateView();
				// Stored so that ShowCard and HideCard act on this preview; a second call before
				// dismissal replaces these references.
				m_pCardView = cardView;
				m_pBackdrop = backdrop;
				StartCoroutine(ShowCard());
				Debug.Log("Show card ", cardView.gameObject);
			}
		}

		protected IEnumerator ShowCard()
		{
			// Tap listeners are attached only after the move to the centre finishes, so taps
			// during that move do not dismiss; clearing first avoids duplicate handlers.
			yield return StartCoroutine(m_pCardView.GoToPreviewSizeAndWait(m_tCenter));
			UITapRecognizer tapRecognizer = m_pBackdrop.GetComponent<UITapRecognizer>();
			tapRecognizer.OnGestureValid.RemoveAllListeners();
			tapRecognizer.OnGestureValid.AddListener(DismissFullscreenEvent);
			UITapRecognizer cardViewTap = m_pCardView.GetComponent<UITapRecognizer>();
			cardViewTap.OnGestureValid.RemoveAllListeners();
			cardViewTap.OnGestureValid.AddListener(DismissFullscreenEvent);
		}


		private void DismissFullscreenEvent()
		{
			// A null backdrop means no preview is open or HideCard is already running, so repeated
			// taps start only one hide.
			if(m_pBackdrop != null)
			{
				StartCoroutine(HideCard());

			}
		}

		protected IEnumerator HideCard()
		{
			// Cleared before the first yield so that taps during the return animation are ignored
			// by DismissFullscreenEvent.
			GameObject pBackdrop = m_pBackdrop;
			m_pBackdrop = null;
			m_pCardView.OnHideCenterButton();
			yield return StartCoroutine(m_pCardView.GoToHandSizeAndWait(transform, Vector2.zero));

			// The objects are destroyed only after the view has shrunk back to hand size at this
			// icon's position.
			Destroy(pBackdrop);
			Destroy(m_pCardView.gameObject);
			m_pCardView = null;
		}
	}
}
