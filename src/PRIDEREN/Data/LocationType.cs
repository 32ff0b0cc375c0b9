/*
 * Location kinds numbered from 0; None, Nowhere, Null and Any are distinct (0, 11, 12, 13).
 */
namespace PRIDEREN.Data
{
  public enum LocationType
  {
    None,
    Hand,
    Exile,
    OutOfGame,
    Graveyard,
    Battlefield,
    Library,
    Deck,
    Swap,
    Staging,
    Sideboard,
    Nowhere,
    Null,
    Any,
  }
}
