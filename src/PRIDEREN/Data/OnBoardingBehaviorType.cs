/*
 * Onboarding behaviors, numbered implicitly: None 0, FacebookLoggin 1, ReferralInvite 2.
 */
namespace PRIDEREN.Data
{
  public enum OnBoardingBehaviorType
  {
    None,
    FacebookLoggin,
    ReferralInvite,
  }
}
