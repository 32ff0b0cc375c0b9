/*
 * Fullscreen browser over a list of collection cards, anchored to the inventory node or the
 * planeswalker deck node according to IsCollection. Show stores the list and index, opens the base
 * view, updates the title and animates from the active selection list; Hide reverses this.
 * Listeners registered on DeckManager in Start and removed in OnDestroy swap the Add or Remove
 * button when the shown card enters or leaves a deck.
 */
using System.Collections.Generic;
using Lorrorio.Core;
using Lorrorio.Localization;
using Lorrorio.UI;
using PRIDEREN.Controller;
using PRIDEREN.Model;
using PRIDEREN.View;
using UnityEngine;

public class UGUIFullscreenCollectionView : UGUIFullscreenInventoryView
{
	[SerializeField]
	private UISelectionList _deckSelectionList;

	[SerializeField]
	private RectTransform _inventoryNode;

	[SerializeField]
	private RectTransform _planeswalkerDeckNode;

	private Planeswalker _currentPlaneswalker;

	private bool _isDeckShown;

	private bool _isCollection;

	/// <summary>
	/// Copies the chosen node's anchors; Show and Hide also use this flag to pick which selection
	/// list to animate against.
	/// </summary>
	public bool IsCollection
	{
		set
		{
			_isCollection = value;
			RectTransform parent = transform as RectTransform;
			RectTransform parentNode = _isCollection ? _inventoryNode : _planeswalkerDeckNode;
			parent.anchorMin = new Vector2(parentNode.anchorMin.x, parentNode.anchorMin.y);
			parent.anchorMax = new Vector2(parentNode.anchorMax.x, parentNode.anchorMax.y);
		}
	}

	private void Start()
	{
		DeckManager.Instance.OnCardAddedToDeck.AddListener(OnCardAdded);
		DeckManager.Instance.OnCardRemovedFromDeck.AddListener(OnCardRemoved);
	}

	private void OnDestroy()
	{
		DeckManager.Instance.OnCardAddedToDeck.RemoveListener(OnCardAdded);
		DeckManager.Instance.OnCardRemovedFromDeck.RemoveListener(OnCardRemoved);
	}

	public void Show(List<CollectionCard> collectionCards, int cardIndex, Planeswalker planeswalker, bool isDeckShown)
    {
		Debug.LogFormat("{0} -> {1}",cardIndex,collectionCards.Count);
        // Ignored while fullscreen is already active, keeping the first index and list.
        if (FullscreenActive == true)
        {
            return;
        }

        CurrentCardIndex = cardIndex;
		CollectionCards = collectionCards;
		_currentPlaneswalker = planeswalker;
		_isDeckShown = isDeckShown;

		_root.gameObject.SetActive(true);
        base.Show();
        UpdateCardInfo();

		// The default list is re-read from the inventory view on each Show and Hide, as its
		// current list may change.
		if(_inventoryView != null)
		{
			_defaultSelectionList = _inventoryView.CurrentInventoryListView.SelectionList;
		}

		UISelectionList currentList = _isCollection ? _defaultSelectionList : _deckSelectionList;
		CoroutineHelper.Instance.StartCoroutine(AnimateFullscreen(currentList));
		CoroutineHelper.Instance.StartCoroutine(Enable());
    }

	private void OnCardAdded(CollectionCard card)
	{
		// Reacts only to the displayed card and offers the opposite action: after adding, the
		// button reads Remove.
		if(FullscreenDisplayed && card.Entity.Id == CollectionCards[CurrentCardIndex].Entity.Id)
		{
			CleanButtons();
			CreateButton(Localization.GetString("General_Remove").ToUpper(), true, Remove);
		}
	}

	private void OnCardRemoved(CollectionCard card)
	{
		if (FullscreenDisplayed && card.Entity.Id == CollectionCards[CurrentCardIndex].Entity.Id)
		{
			CleanButtons();
			CreateButton(Localization.GetString("General_Add").ToUpper(), false, Add);
		}
	}

	protected override void UpdateCardInfo()
	{
		CleanButtons();
		
		Debug.Log("Card: " + CurrentCardIndex);
		
		if (CollectionCards[CurrentCardIndex].Owned == false)
		{
			_notOwned.gameObject.SetActive(true);
		}
		else
		{
			_notOwned.gameObject.SetActive(false);
		}
		
		_title.text = _isDeckShown ? Localization.GetString("Planeswalkers_Tab_Deck").ToUpper() : Localization.GetString("General_DeckInventoryTab").ToUpper();
		// Example: index 0 of 12 cards appends " (1/12)".
		_title.text += " (" + (CurrentCardIndex + 1) + "/" + CollectionCards.Count + ")";
	}

	public override void Hide(bool useDismissNode)
	{
		if (FullscreenDisplayed)
		{
			if(_inventoryView != null)
			{
				_defaultSelectionList = _inventoryView.CurrentInventoryListView.SelectionList;
			}

			UISelectionList currentList = _isCollection ? _defaultSelectionList : _deckSelectionList;
			CoroutineHelper.Instance.StartCoroutine(Disable());
			// The dismiss node is used only when requested and the deck is shown.
			CoroutineHelper.Instance.StartCoroutine(DismissFullsreen(currentList,useDismissNode && _isDeckShown));
		}
	}

	public void Add()
	{
	}

	public void Remove()
	{
	}
}
