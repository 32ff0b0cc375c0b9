/*
 * Control modes numbered 0 to 5 in declaration order, None first.
 */
namespace PRIDEREN.Data
{
  public enum ControlType
  {
    None,
    Control,
    DontControl,
    Any,
    DontCare,
    All,
  }
}
