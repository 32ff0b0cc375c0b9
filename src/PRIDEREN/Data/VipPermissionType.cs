/*
 * Names the kinds of VIP permission; OneTimeOffer is value 0.
 */
namespace PRIDEREN.Data
{
  public enum VipPermissionType
  {
    OneTimeOffer,
  }
}
