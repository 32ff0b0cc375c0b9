/*
 * Lists duration kinds, Permanent through OnlyThisAbility, valued 0 to 6.
 */
namespace PRIDEREN.Data
{
  public enum DurationType
  {
    Permanent,
    UntilBeginningOfTurn,
    UntilEndOfTurn,
    Active,
    OnlyOnce,
    Immediate,
    OnlyThisAbility,
  }
}
