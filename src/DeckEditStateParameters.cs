using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Data;
using Lorrorio.Core;
using UnityEngine.Events;

/// <summary>
/// Parameters for the deck editing state
/// </summary>
public class DeckEditStateParameters 
{
	public DeckEditStateParameters()
	{
		// Defaults to true so that showing the full card list is allowed unless a caller turns it
		// off.
		AllowShowAllCards = true;
	}

  /// Deck to use for collection, instead of using the user's 
	public List<CollectionCard> OverrideCollection { get; set; }

  /// Edit the user's collection
  public bool ViewCollection { get; set; }
	/// <summary>
	/// Eligibility rules for the cards; used together with ShowElligibility and ForceShowAllCards.
	/// </summary>
	public ElligibilityData ElligibilityData { get; set; }

  /// Allow showing all the cards
	public bool AllowShowAllCards { get; set; }

	/// Always show all cards even with elligiblity data inside of the deck.
	public bool ForceShowAllCards { get; set; }
	/// <summary>
	/// Deck being edited or selected.
	/// </summary>
	public Deck Deck { get; set; }

  /// Show elligible cards
  public bool ShowElligibility { get; set; }

	/// Add the deck into the layout.
	public bool ShowCurrentDeck { get; set; }

	/// Allow editing the current deck
	public bool CanEditDeck { get; set; }

	/// Allow the player to change the deck name
	public bool CanRename { get; set; }

	/// Disable the cancellation confirmation when the deck is invalid
	public bool SkipValidationOnCancel { get; set; }

  /// Setup the editor for selecting a deck
	public bool ForSelection { get; set; }

	/// Allow transfering a deck
	public bool CanTransfer { get; set; }
	
	/// Show the save buttons
	public bool CanSelect { get; set; }

	/// The method to call after the save
	public UnityAction OnSave { get; set; }

	/// The method to make after a selection is made from the editor
	public UnityAction<bool, bool> OnSelected { get; set; }

	/// The method to call after the exit
	public UnityAction OnExit { get; set; }

	/// The state should return when exited
	public bool ExitOnCancelEdit { get; set; }

	/// Will call the OnSelect method when a Save is made
	public bool SelectOnSave { get; set; }

	/// Return to the previous state after a save
	public bool SelectAfterSave { get; set; }

	/// Will call the OnSelect Method when a Select is made
	public bool ExitOnSelect { get; set; }

	/// Return to the previous state after a save
	public bool ExitOnSave { get; set; }

  /// Open the view in a popup state instead of the deck editor scene
	public bool OpenAsPopup { get; set; }
	/// <summary>
	/// Popup title text used when OpenAsPopup is set.
	/// </summary>
	public string PopupTitleString { get; set; }
	/// <summary>
	/// Localized variant of the popup title.
	/// </summary>
	public string PopupTitleStringLocalized { get; set; }

  /// Disables the reset of the collection filter.
  /// For use in event cards filtering when the editor returns 
  /// to the previous state, skipping the event state
	public bool DisableSorting { get; set; }
	/// <summary>
	/// Allows the themed deck tutorial to be shown from the editor.
	/// </summary>
	public bool CanShowThemedDeckTuto { get; set; }

	/// State to open the editor to
	public DeckEditController.EditState InitialState { get; set; }
	/// <summary>
	/// Profile whose collection and decks the editor works on.
	/// </summary>
	public UserProfile UserProfile { get; set; }

	/// Will show cards in a different camera when open the FrontierGlobal.Deck.
	/// To use when changing the Frontier sideboard while building a deck
	public bool ShowInFrontierCamera { get; set; }

	/// <summary>
	/// Count used by the editor for VIP indexing; defaults to 0.
	/// </summary>
	public int vipIndexCount { get; set; }
}
