/*
 * Four tutorial action kinds, numbered 0 to 3 in declaration order.
 */
namespace PRIDEREN.Data
{
  public enum EncounterTutorialActionType
  {
    ShowHandPlayer,
    ShowHandOpponent,
    HideHand,
    ShowGraveyardPlayer,
  }
}
