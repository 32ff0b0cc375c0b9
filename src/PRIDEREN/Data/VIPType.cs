/*
 * A single-member enum whose only value, Pro, equals zero.
 */
namespace PRIDEREN.Data
{
  public enum VIPType
  {
    Pro,
  }
}
