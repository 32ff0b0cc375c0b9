/*
 * Names four card source kinds, implicitly numbered 0 through 3.
 */
namespace PRIDEREN.Data
{
  public enum CardFinderSourceType
  {
    Booster,
    Event,
    Promo,
    Story,
  }
}
