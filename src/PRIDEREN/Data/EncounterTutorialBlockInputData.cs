/*
 * Eight input areas, numbered 0 to 7 in declaration order.
 */
namespace PRIDEREN.Data
{
  public enum EncounterTutorialBlockInputData
  {
    Hand,
    Board,
    PlaneswalkerView,
    Reordering,
    CardFullView,
    AutoCast,
    Planeswalker,
    SwitchCardList,
  }
}
