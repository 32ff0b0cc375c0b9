/*
 * Outcomes of the Facebook login prompt: close, or proceed with Facebook.
 */
namespace PRIDEREN.Events
{
    public enum FacebookLoginEvent
    {
        Close = 0,
        Facebook = 1
    }
}
