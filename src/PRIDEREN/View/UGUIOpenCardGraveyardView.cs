/*
 * Shows a graveyard as a row of full card views, using the same pooling as the mini hand. Views
 * are created on demand, reused by index and hidden when the list shrinks. Each SetCards call
 * refreshes every shown view's title, types, mana, stats, castability and effect icons from the
 * card's components. It also sets dragging on every pooled view from the interactable flag.
 * DoAnimatePreCast raises the fullscreen show event for a card, waits for input and then dismisses
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using Lorrorio.UI;
using PRIDEREN.Events;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.View
{
	public class UGUIOpenCardGraveyardView : MonoBehaviour
	{
		#region Properties
		[SerializeField]
		private Transform _cardsRoot;

		private List<UGUICardView> _cardViews = new List<UGUICardView>();
		public List<UGUICardView> CardViews 
		{ 
			get { return _cardViews; } 
		}

		/// <summary>
		/// Given to views only when they are created, so it must be set before the first SetCards
		/// call.
		/// </summary>
		public ICardEventDispatcher dispatcher
		{
			get;
			set;
		}

		public IFullscreenEventDispatcher fullscreenEventDispatcher
		{
			get;
			set;
		}

		private string _playerId;
		private bool _interactable;
		#endregion

		#region Public methods
		/// <summary>
		/// Takes effect on the next SetCards call, which enables or disables drag on the views.
		/// </summary>
		public void SetInteractable(bool activate)
		{
			_interactable = activate;
		}

		public void SetPlayerId(string playerId)
		{
			_playerId = playerId;
		}
		#endregion
		#region View Modification
		public void SetCards(List<Card> cards)
		{
			int i = 0;
			for (; i < cards.Count; i++)
			{
				Card card = cards[i];
				UGUICardView cardView;

				if (_cardViews.Count <= i)
				{
					cardView = SingletonBehaviour<UGUIViewFactory>.Instance.CreateVisibleCardView();
					cardView.transform.SetParent(_cardsRoot, false);
					cardView.cardEventDispatcher = dispatcher;
					cardView.fullscreenDispatcher = fullscreenEventDispatcher;
					_cardViews.Add(cardView);
				}
				else
				{
					cardView = _cardViews[i];
				}

				cardView.transform.SetSiblingIndex(i);
				cardView.SetPlayerId(_playerId);
				cardView.SetVisible(true);
				cardView.SetCard(card);
				cardView.SetTitle(DescriptionGenerator.GetTitleLocalized(card));
				cardView.SetTypes(card.Data.Types);
				cardView.SetFullscreenTitle(DescriptionGenerator.GetFullscreenTitleLocalized(card));

				Mana mana = card.GetComponent<Mana>();
				if (null != mana)
				{
					bool animated = false;
					// Cost changes animate only when a ModifyCost effect says so. Otherwise the
					// mana display updates without animation.
					Effects.ModifyCost modifyCost = card.GetComponent<Effects.ModifyCost>();
					if (modifyCost != null)
					{
						animated = modifyCost.Animated;
					}
					cardView.SetMana(mana.Accumulated, mana.Cost, animated, mana.CostModifiedPositive);													
				}
	
				Stats stats = card.GetComponent<Stats>();
				if (null != stats)
				{
					cardView.SetPowerToughness(stats);
					cardView.SetShieldCount(stats.Data.Shield, card.HasCantBeDestroyed);
				}

				Castable castable = card.GetComponent<Castable>();
				// Every card shown here must carry a Castable component.
				cardView.SetReadyToCast(castable.IsReadyToCast);
				cardView.SetCastable(castable.IsCastable);

				List<PRIDEREN.Effects.IEvergreenBase> abilityBases = new List<PRIDEREN.Effects.IEvergreenBase>(card.GetComponents<PRIDEREN.Effects.IEvergreenBase>());
				cardView.SetEffectIcons(abilityBases);
			}

			for (; i < _cardViews.Count; i++)
			{
				_cardViews[i].SetVisible(false);
			}

			//Add Drag on cards
			foreach (UGUICardView c in _cardViews)
			{
				c.GetComponent<UIHoldAndDrag>().enabled = _interactable;
			}
		}
		#endregion

		#region Animations
		public IEnumerator DoAnimatePreCast(Card card)
		{
			// Both dispatcher events need fullscreenEventDispatcher to be set. The show event is
			// keyed by the stored player id and the card id.
			fullscreenEventDispatcher.OnShowCastedCardFullscreenEvent.Invoke(_playerId, card.Id);

			yield return StartCoroutine(CoroutineUtility.WaitForUserInput(0.15f, 5));

			fullscreenEventDispatcher.OnDismissFullscreenEvent.Invoke();
			yield break;
		}

		public IEnumerator DoAnimateCast()
		{
			yield break;
		}
			
		/// <summary>
		/// Linear search by card id over the whole pool, including hidden views. Returns null when
		/// nothing matches.
		/// </summary>
		UGUICardView GetCardSlotView(string id) 
		{
			for (int i = 0; i < _cardViews.Count; i++)
			{
				if (string.Equals(_cardViews[i].cardId, id))
				{
					return _cardViews[i];
				}
			}
			return null;
		}

		#endregion
	}
}
