/// <summary>
/// Data handed to the planeswalker deck screen when the main menu opens it.
/// </summary>
public class DeckBuildingStateParameters
{
	/// When true, the deck screen opens from the top of the stack without the planeswalker tab.
	public bool HidePlaneswalkerTab;
}
