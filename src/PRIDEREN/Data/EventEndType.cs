/*
 * Six members numbered implicitly from zero in declaration order, so FinalHours is 5.
 */
namespace PRIDEREN.Data
{
  public enum EventEndType
  {
    None,
    NoEnd,
    Health,
    Time,
    Null,
    FinalHours,
  }
}
