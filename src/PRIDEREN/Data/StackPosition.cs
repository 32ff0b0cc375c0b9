/*
 * Defines StackPosition: Last is 0 and First is 1, by declaration order.
 */
namespace PRIDEREN.Data
{
  public enum StackPosition
  {
    Last,
    First,
  }
}
