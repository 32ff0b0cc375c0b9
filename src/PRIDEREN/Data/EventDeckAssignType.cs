/*
 * Two members numbered implicitly from zero: PerNode is 0, PerEvent is 1.
 */
namespace PRIDEREN.Data
{
  public enum EventDeckAssignType
  {
    PerNode,
    PerEvent,
  }
}
