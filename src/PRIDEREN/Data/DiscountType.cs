/*
 * Lists the two discount kinds, Discount and BonusReward, valued 0 and 1.
 */
namespace PRIDEREN.Data
{
  public enum DiscountType
  {
    Discount,
    BonusReward,
  }
}
