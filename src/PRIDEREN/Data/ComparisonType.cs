namespace PRIDEREN.Data
{
  public enum ComparisonType
  {
    None,
    Equal,
    Range,
    DifferenceGreaterEqual,
    NotCheck,
    GreaterEqual,
    LessEqual,
    Less,
    Greater,
    Any,
  }
}
