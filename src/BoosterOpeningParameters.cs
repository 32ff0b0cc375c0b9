using System.Collections.Generic;
using PRIDEREN.Data;

/// <summary>
/// Data handed to the booster opening screen: the boosters to open, largest first, and the decks
/// as they were before the new cards.
/// </summary>
public class BoosterOpeningParameters
{
	public List<BoosterOpeningDefinition> Boosters = new List<BoosterOpeningDefinition>();
	public List<DeckInfo> DeckSnaphot = new List<DeckInfo>();
}
