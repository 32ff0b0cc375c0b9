/*
 * Three auto-cast filter states; None is 0, the default value.
 */
namespace PRIDEREN.Data
{
  public enum AutoCastFilterType
  {
    None,
    Enabled,
    Disabled,
  }
}
