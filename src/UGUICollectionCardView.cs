/*
 * A collection tile variant. After the base content load, it sets the card's add or delete button,
 * the button listeners and the faded or unfaded look. An owned card that is force-enabled gets the
 * delete button and plays the enable tween. Any other owned card gets the add button, unfaded. An
 * unowned card gets the add button, faded, with the disable tween.
 */
using PRIDEREN.Controller;
using PRIDEREN.Data;
using UnityEngine;

public class UGUICollectionCardView : UGUIBaseDeckCardView
{
	[SerializeField]
	private GameObject _fade;

	[SerializeField, ShowName]
	private Lorrorio.Tween.TweenGroup _onDisable;

	[SerializeField, ShowName]
	private Lorrorio.Tween.TweenGroup _onEnable;

	private bool _isDisable = false;
	private bool _forceEnabled = false;

	protected override void LoadContent()
	{
		base.LoadContent();

		if ( CollectionCard != null )
		{
			bool isInDeck = false;
			bool isLoaded = false;

			// Edit mode is switched off on every load before the state handlers run.
			_cardView.ActivateEdit( false );

			if ( CollectionCard.Owned )
			{
				// Card in deck
				if ( isInDeck || _forceEnabled )
				{
					// _forceEnabled must be set before RefreshData, since this check reads it.
					OnCardInDeck();
				} 
				else if ( !isInDeck )
				{
					OnCardOwned();
				}
			}
			else
			{
				if ( isLoaded )
				{
					OnCardInDeck();
				}
				else
				{
					OnCardNotOwned();
				}
			}
		}
	}

	public void ForceEnable( bool value )
	{
		_forceEnabled = value;
	}

	public void AddCardToDeck()
	{
		_cardView.SetSeen();
	}

	public void RemoveCardFromDeck()
	{
	}

	private void OnCardInDeck()
	{
		_cardView.ShowDeleteButton();
		// Both button events are cleared before adding, so repeated loads never stack handlers.
		_cardView.OnAddCard.RemoveAllListeners();
		_cardView.OnRemoveCard.RemoveAllListeners();
		_cardView.OnRemoveCard.AddListener( RemoveCardFromDeck );
		if ( _forceEnabled )
		{
			if ( _fade != null )
			{
				_fade.SetActive( false );
			}

			if ( _onEnable != null )
			{
				_onEnable.PlayGroup();
			}
		}
		else
		{
			if ( _fade != null )
			{
				_fade.SetActive( true );
			}

			if ( _onDisable != null )
			{
				_onDisable.PlayGroup();
			}
		}
	}

	private void OnCardOwned()
	{
		_cardView.ShowAddButton();
		_cardView.OnAddCard.RemoveAllListeners();
		_cardView.OnRemoveCard.RemoveAllListeners();
		_cardView.OnAddCard.AddListener( AddCardToDeck );
		if ( _fade != null )
		{
			_fade.SetActive( false );
		}

		if ( _onEnable != null )
		{
			_onEnable.PlayGroup();
		}
	}

	private void OnCardNotOwned()
	{
		_cardView.ShowAddButton();
		_cardView.OnAddCard.RemoveAllListeners();
		_cardView.OnRemoveCard.RemoveAllListeners();
		_cardView.OnAddCard.AddListener( AddCardToDeck );
		if ( _fade != null )
		{
			_fade.SetActive( true );
		}

		if ( _onDisable != null )
		{
			_onDisable.PlayGroup();
		}
	}

	/// <summary>
	/// The clone's fade overlay is hidden, so a dragged copy appears unfaded whatever the source
	/// tile's state.
	/// </summary>
	public override UGUIBaseDeckCardView CloneView()
	{
		var clone = ( base.CloneView() as UGUICollectionCardView );
		if ( clone._fade != null )
		{
			clone._fade.SetActive( false );
		}

		return clone;
	}
}
