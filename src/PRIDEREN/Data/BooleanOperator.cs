/*
 * Boolean operator choices; None is 0, the default value.
 */
namespace PRIDEREN.Data
{
  public enum BooleanOperator
  {
    None,
    Or,
    And,
    Non,
  }
}
