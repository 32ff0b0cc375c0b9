/*
 * Declares a widget promotion layout enum that names no values.
 */
namespace PRIDEREN.Data
{
  public enum WidgetPromotionLayout
  {
  }
}
