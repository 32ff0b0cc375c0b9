/*
 * ThreeByThree is 0 and FiveByFive is 1, the ints GemFilterData writes.
 */
namespace PRIDEREN.Data
{
  public enum GemDestroyPattern
  {
    ThreeByThree,
    FiveByFive,
  }
}
