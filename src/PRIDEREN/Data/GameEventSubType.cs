/*
 * Enum with no named members; only unnamed numeric values such as 0 exist.
 */
namespace PRIDEREN.Data
{
  public enum GameEventSubType
  {
  }
}
