/*
 * Defines TargetPriority: LastToFirst is 0, FirstToLast 1 and Random 2.
 */
namespace PRIDEREN.Data
{
  public enum TargetPriority
  {
    LastToFirst,
    FirstToLast,
    Random,
  }
}
