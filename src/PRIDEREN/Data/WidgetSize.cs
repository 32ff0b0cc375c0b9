/*
 * Two widget sizes: big is 0 and so the default, and medium is 1.
 */
namespace PRIDEREN.Data
{
  public enum WidgetSize
  {
    big,
    medium,
  }
}
