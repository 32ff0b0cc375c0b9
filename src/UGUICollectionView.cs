/*
 * The collection screen's inventory view. After a delay, its list refresh pushes the force-enable
 * flag into every collection tile, then refreshes each tile and shows its new-card tag. It
 * switches between the deck and inventory tabs by raising the show-deck event and recolouring the
 * background. It swaps the clear and auto-fill buttons by deck count and tints the deck tab tweens
 * white or red by validity. Deck actions close the effect help popup first.
 */
using Lorrorio.Core.Extensions;
using Lorrorio.Tween;
using Lorrorio.UI;
using PRIDEREN.Events;
using PRIDEREN.Effects;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UGUICollectionView : UGUIInventoryView
{
	[SerializeField]
	private Toggle _deckTab;
	[SerializeField]
	private Toggle _inventoryTab;
	[SerializeField]
	private Button _clearDeckButton;
	[SerializeField]
	private Button _autoFillButton;

	[SerializeField]
	private bool _forceEnabled;

	[SerializeField]
	private Image _background;
	[SerializeField]
	private Color _deckBackgroundColor;
	[SerializeField]
	private Color _inventoryBackgroundColor;

	[SerializeField, ShowName]
	private TweenGroup _deckTabFocusedTween;
	[SerializeField, ShowName]
	private TweenGroup _deckTabUnfocusedTween;
	[SerializeField]
	private TweenData _whiteTweenData;
	[SerializeField]
	private TweenData _redTweenData;

	protected override IEnumerator LoadListContent()
	{
		yield return new WaitForSeconds( 0.1f );
		foreach ( var item in _currentInventoryListView.SelectionList.GetItems() )
		{
			var card = item.gameObject.GetComponent<UGUICollectionCardView>();
			
			if ( card != null )
			{
				// The flag is pushed before RefreshData because UGUICollectionCardView.LoadContent
				// reads it during the refresh.
				if ( _forceEnabled )
				{
					card.ForceEnable( true );
				}
				else
				{
					card.ForceEnable( false );
				}
				card.RefreshData();
				card.ShowNewCardTag();

			}
		}
	}

	public void UpdateDeckTabTweenData( bool deckValid )
	{
		if ( deckValid )
		{
			// Only the first tween parameter's data is swapped, so both tween groups need at least
			// one parameter.
			_deckTabFocusedTween.tweenParameter[0].data = _whiteTweenData;
			_deckTabUnfocusedTween.tweenParameter[0].data = _whiteTweenData;
		}
		else
		{
			_deckTabFocusedTween.tweenParameter[0].data = _redTweenData;
			_deckTabUnfocusedTween.tweenParameter[0].data = _redTweenData;
		}
	}

	public void RefreshDeckCount( int i )
	{
		// With a count of 0, auto-fill is shown and clear is hidden. With a count of 3, clear is
		// shown and auto-fill is hidden.
		_clearDeckButton.gameObject.SetActive( i != 0 );
		_autoFillButton.gameObject.SetActive( i == 0 );
	}

	public void ShowDeck( bool isShown )
	{
		_eventDispatcher.OnShowDeckEvent.Invoke( isShown );
		// The tab being shown is made non-interactable and the other tab interactable.
		_deckTab.interactable = false;
		_inventoryTab.interactable = true;
		_background.color = _deckBackgroundColor;
	}

	public void ShowInventory( bool isShown )
	{
		// The argument is inverted, because showing the inventory means not showing the deck.
		_eventDispatcher.OnShowDeckEvent.Invoke( !isShown );
		_deckTab.interactable = true;
		_inventoryTab.interactable = false;
		_background.color = _inventoryBackgroundColor;
	}

	public void OnSaveDeck()
	{
		EffectController.ShowEffectHelpPopup( false );
	}

	public void OnCancelDeck()
	{
		EffectController.ShowEffectHelpPopup( false );
		_eventDispatcher.TriggerEvent( DeckEvents.CancelDeck );
	}

	public void OnBackFromDeck()
	{
		EffectController.ShowEffectHelpPopup( false );
		_eventDispatcher.TriggerEvent( DeckEvents.BackFromDeck );
	}

	public void OnClearDeck()
	{
		EffectController.ShowEffectHelpPopup( false );
		// Leaves the buttons as RefreshDeckCount(0) would.
		_clearDeckButton.gameObject.SetActive( false );
		_autoFillButton.gameObject.SetActive( true );
	}

	public void OnAutoFillDeck()
	{
		EffectController.ShowEffectHelpPopup( false );
		// Leaves the buttons as RefreshDeckCount with a nonzero count would.
		_clearDeckButton.gameObject.SetActive( true );
		_autoFillButton.gameObject.SetActive( false );
	}

	public void ForceEnableCards( bool enabled )
	{
		_forceEnabled = enabled;
	}
}
