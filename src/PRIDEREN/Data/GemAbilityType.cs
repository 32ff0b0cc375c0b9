/*
 * Gem ability kinds numbered 0 to 5 in order; GemFilterData writes them as ints.
 */
namespace PRIDEREN.Data
{
  public enum GemAbilityType
  {
    Energized,
    Support,
    Vanguard,
    Basic,
    Adapted,
    Activate,
  }
}
