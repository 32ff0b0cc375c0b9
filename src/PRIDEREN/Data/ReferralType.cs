/*
 * Two referral states: None with value 0 and Referrer with 1.
 */
namespace PRIDEREN.Data
{
  public enum ReferralType
  {
    None,
    Referrer,
  }
}
