/*
 * Lists the level bonus kinds, numbered 0 through 11 in declaration order.
 */
namespace PRIDEREN.Data
{
  public enum PlaneswalkerLevelBonusType
  {
    LevelAbility,
    UnlockAbility,
    Hp,
    Regenerate,
    White,
    Blue,
    Black,
    Red,
    Green,
    Creature,
    Spell,
    Support,
  }
}
