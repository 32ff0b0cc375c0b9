/*
 * Promotion kinds. The single member, BoosterCraftDiscount, has the value 0.
 */
namespace PRIDEREN.Data
{
  public enum PromotionType
  {
    BoosterCraftDiscount,
  }
}
