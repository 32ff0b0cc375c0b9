/*
 * Enumerates enum kinds. The only member is numbered 0.
 */
namespace PRIDEREN.Data
{
  public enum EnumType
  {
    CardFinderSourceType,
  }
}
