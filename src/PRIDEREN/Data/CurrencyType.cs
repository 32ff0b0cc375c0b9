/*
 * Currency kinds; the upper-case names alias the values of Elite, Hard and Soft.
 */
namespace PRIDEREN.Data
{
  public enum CurrencyType
  {
    Soft,
    Hard,
    Elite,
    Basic,
    Premium,
    ELITE = Elite,
    HARD = Hard,
    SOFT = Soft,
  }
}
