/// <summary>
/// Data handed to the planeswalker deck screen when the main menu opens it.
/// </summary>
public class DeckBuildingStateParameters
{
	/// When true, the deck screen opens from the top of the stack without the planeswalker tab.
	public bool HidePlaneswalkerTab;
	/// When true, the deck screen opens on its decks (a deck slot's link to deck building sets it).
	public bool OpenAtDecks;
	/// When true, the deck list leaves out decks whose segment requirement is unmet.
	public bool ValidateSegments;
}
