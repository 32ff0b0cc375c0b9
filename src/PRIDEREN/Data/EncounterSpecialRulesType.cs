/*
 * Lists the kinds of special rule for an encounter. Members take implicit values from 0 upward in
 * declaration order, so reordering them changes their numbers.
 */
namespace PRIDEREN.Data
{
  public enum EncounterSpecialRulesType
  {
    Supercharge,
    Enrage,
    ExileInTutorial,
    CannotShuffleDeck,
    CardsAlreadyInBattlefield,
    CascadeLimit,
    StaticPlaneswalker,
    CannotDrawCard,
    ExtraDraw,
    StartingLoyalty,
    CannotMatch,
    SpawnCard,
    DrawCard,
    StaticBoard,
    BoardSpecificGemTypes,
    PlayerStartingHand,
    StartingHand,
    CannotReplenishLibrary,
    StaticDeck,
    LimitCardCopies,
    CannotDisableCard,
    CardStartDisabled,
  }
}
