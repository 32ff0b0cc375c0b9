/// <summary>
/// Data handed to the planeswalker deck screen when the main menu opens it.
/// </summary>
public class DeckBuildingStateParameters
{
	/// When true, the deck screen opens from the top of the stack without the planeswalker tab.
	public bool HidePlaneswalkerTab;
	/// Set when the screen is opened to show the decks (a deck reward's way there).
	public bool OpenAtDecks;
	/// When true, the deck list leaves out decks whose segment requirement is unmet.
	public bool ValidateSegments;
}
