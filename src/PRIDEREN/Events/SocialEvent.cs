/*
 * Social screen actions: close the screen, or validate a referral code.
 */
namespace PRIDEREN.Events
{
    public enum SocialEvent
    {
        Close = 0,
        ValidateReferralCode = 1
    }
}
