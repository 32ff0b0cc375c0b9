/*
 * Extends the base deck list. After the base load, every count label shows the deck size and turns
 * red unless the size equals Constants.kMaxCardsInDeck, every card view is force-enabled, and an
 * empty-deck label appears when there are no items. Display and Mask play the show and hide tweens
 * through a shared coroutine runner.
 */
using System.Collections;
using System.Collections.Generic;

using Lorrorio.Core;
using Lorrorio.Localization;
using Lorrorio.Tween;

using PRIDEREN;
using PRIDEREN.Model;
using PRIDEREN.Utilities;

using UnityEngine;
using UnityEngine.UI;

public class UGUIPlaneswalkerDeckView : UGUIBaseDeckListView
{
	[SerializeField]
	protected List<Text> _deckCountList;

	[SerializeField]
	protected Text _deckEmpty;

    [ShowName]
    [SerializeField]
    protected TweenGroup _showTween;

    [ShowName]
    [SerializeField]
    protected TweenGroup _hideTween;
	
    public void Display()
    {
        CoroutineHelper.Instance.StartCoroutine(_showTween.PlayAndWait());
    }

    public void Mask()
    {
        CoroutineHelper.Instance.StartCoroutine(_hideTween.PlayAndWait());
    }

	protected override IEnumerator LoadListContent()
	{
		// Waiting for the base load first means the counts and card views reflect the freshly
		// loaded items.
		yield return CoroutineHelper.Instance.StartCoroutine(base.LoadListContent());

		// update deck count
		foreach(Text countText in _deckCountList)
		{
			countText.text = string.Format(Localization.GetString("Planeswalkers_DeckEditor_DeckTitle"),
				_selectionList.GetItems().Count.ToString());

			// Exactly the maximum is white; any other count, above or below, is red.
			if(_selectionList.GetItems().Count != Constants.kMaxCardsInDeck)
			{
				countText.color = Color.red;
			}
			else
			{
				countText.color = Color.white;
			}
		}

		foreach(Lorrorio.UI.UISelectionListItem item in _selectionList.GetItems())
		{
			UGUICollectionCardView cardView = item.GetComponent<UGUICollectionCardView>();
			if(cardView != null)
			{
				cardView.ForceEnable(true);
			}
		}

		if(_deckEmpty != null)
		{
			_deckEmpty.gameObject.SetActive(_selectionList.GetItems().Count == 0);
		}
	}
}
