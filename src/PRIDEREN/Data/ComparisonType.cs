/*
 * Modes for ComparisonValue.Check; None, NotCheck and Any accept every count.
 */
namespace PRIDEREN.Data
{
  public enum ComparisonType
  {
    None,
    Equal,
    Range,
    DifferenceGreaterEqual,
    NotCheck,
    Greater,
    GreaterEqual,
    Less,
    LessEqual,
    Any,
  }
}
