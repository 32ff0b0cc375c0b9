/*
 * Defines one status, Unused, with the explicit value 1, so 0 names no member.
 */
namespace PRIDEREN.Data
{
  public enum CardInternalStatus
  {
    Unused = 1,
  }
}
