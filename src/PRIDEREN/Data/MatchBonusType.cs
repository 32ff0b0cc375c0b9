/*
 * Kinds numbered 0 to 3; UntilEndTurn (1) and End_Of_Turn (3) are distinct values.
 */
namespace PRIDEREN.Data
{
  public enum MatchBonusType
  {
    UntilBeginTurn,
    UntilEndTurn,
    Permanent,
    End_Of_Turn,
  }
}
