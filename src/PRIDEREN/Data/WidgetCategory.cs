/*
 * Widget categories, numbered from Alert as 0 to CustomPack as 12.
 */
namespace PRIDEREN.Data
{
  public enum WidgetCategory
  {
    Alert,
    Achievement,
    Event,
    Fight,
    Friend,
    Gift,
    Message,
    Stats,
    Story,
    Unlock,
    Alliance,
    Promo,
    CustomPack,
  }
}
