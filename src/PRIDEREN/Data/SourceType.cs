/*
 * Defines SourceType with two values, This and Any.
 */
namespace PRIDEREN.Data
{
  public enum SourceType
  {
    This,
    Any,
  }
}
