/*
 * Keeps a pooled list of card views in step with a list of cards and drives their cast-preview
 * animation. SetCards walks the cards by index. It reuses the pooled view at each index or creates
 * a new one, pushes the card's data into it, hides any leftover views, and then sets drag input on
 * them. The player id, interactable flag and dispatchers are read from fields during SetCards, so
 * they should be set before it is called. The dispatchers are handed only to views created after
 * they are set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using Lorrorio.Core;

namespace PRIDEREN.View
{
	public class UGUIOpenCardLibraryView : MonoBehaviour
	{

		[SerializeField] Transform _cardsRoot;

		private string _playerId;

		private bool _interactable;

		/// <summary>
		/// Pool of card views that only grows; when there are fewer cards than views, the extra
		/// views are hidden, not removed.
		/// </summary>
		private List<UGUICardView> _cardViews = new List<UGUICardView>();

		public List<UGUICardView> CardViews { get { return _cardViews; } }

		public ICardEventDispatcher dispatcher { get; set; }
		public IFullscreenEventDispatcher fullscreenEventDispatcher { get; set; }

		public void SetInteractable(bool activate)
		{
			_interactable = activate;
		}

		public void SetPlayerId(string playerId)
		{
			_playerId = playerId;
		}

		/// <summary>
		/// Example: with 5 pooled views and 3 cards, views 0 to 2 are refilled and views 3 and 4
		/// are hidden; with 4 cards and 2 views, two new views are created.
		/// </summary>
		public void SetCards(List<Card> cards)
		{
			// Declared outside the loop so the hiding loop below continues from the first index
			// that has no card.
			int i = 0;
			for(; i < cards.Count; ++i)
			{
				Card card = cards[i];

				UGUICardView cardView;

				// A new view is created only when the pool is shorter than the current index, and
				// only then does it receive the dispatchers.
				if(_cardViews.Count <= i)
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

				// Reordering the siblings keeps the on-screen order of reused views matching the
				// card list.
				cardView.transform.SetSiblingIndex(i);

				cardView.SetPlayerId(_playerId);

				cardView.SetVisible(true);
				cardView.SetCard(card);
				cardView.SetTitle(DescriptionGenerator.GetTitleLocalized(card));
				cardView.SetTypes(card.Data.Types);
				cardView.SetFullscreenTitle(DescriptionGenerator.GetFullscreenTitleLocalized(card));

				Mana mana = card.GetComponent<Mana>();
				if(null != mana)
				{
					// Stays false when the card has no ModifyCost component.
					bool animated = false;
					Effects.ModifyCost modifyCost = card.GetComponent<Effects.ModifyCost>();
					if(modifyCost != null)
					{
						animated = modifyCost.Animated;
					}

					cardView.SetMana(mana.Accumulated, mana.Cost, animated, mana.CostModifiedPositive);
				}

				Stats stats = card.GetComponent<Stats>();
				if(null != stats)
				{
					cardView.SetPowerToughness(stats); 
					cardView.SetShieldCount(stats.Data.Shield, card.HasCantBeDestroyed);
				}
				Castable castable = card.GetComponent<Castable>();
				cardView.SetReadyToCast(castable.IsReadyToCast);
				cardView.SetCastable(castable.IsCastable);
				
				List<Effects.IEvergreenBase> evergreens = new List<Effects.IEvergreenBase>(card.GetComponents<Effects.IEvergreenBase>());
				cardView.SetEffectIcons(evergreens);
			}

			for(; i < _cardViews.Count; ++i)
			{
				_cardViews[i].SetVisible(false);
			}

			// Every pooled view, hidden ones included, gets its drag component set to the current
			// interactable flag.
			foreach(UGUICardView cardView in _cardViews)
			{
				cardView.GetComponent<Lorrorio.UI.UIHoldAndDrag>().enabled = _interactable;
			}
		}

		/// <summary>
		/// Shows the casted card fullscreen for this player and waits on
		/// CoroutineUtility.WaitForUserInput(0.15, 5.0) before dismissing it.
		/// </summary>
		public IEnumerator DoAnimatePreCast(Card card)
		{
			fullscreenEventDispatcher.OnShowCastedCardFullscreenEvent.Invoke(_playerId, card.Id);
			yield return StartCoroutine(CoroutineUtility.WaitForUserInput(0.15f, 5.0f));
			fullscreenEventDispatcher.OnDismissFullscreenEvent.Invoke();
		}

		public IEnumerator DoAnimateCast()
		{
			yield break;
		}

		/// <summary>
		/// Linear search that returns the first view whose cardId equals the id, or null when none
		/// matches.
		/// </summary>
		UGUICardView GetCardSlotView(string id)
		{
			for(int i = 0; i < _cardViews.Count; ++i)
			{
				if(string.Equals(_cardViews[i].cardId, id))
				{
					return _cardViews[i];
				}
			}

			return null;
		}
	}
}
