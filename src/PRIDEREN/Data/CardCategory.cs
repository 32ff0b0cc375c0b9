/*
 * Plain enum of card categories; None is 0, the default.
 */
namespace PRIDEREN.Data
{
  public enum CardCategory
  {
    None,
    Creature,
    Spell,
    Support,
    Land,
  }
}
