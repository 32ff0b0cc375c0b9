/*
 * Password screen events: verify the entered PIN, or report that the model changed.
 */
namespace PRIDEREN.Events
{
    public enum PasswordEvent
    {
        VerifyPin = 0,
        ModelChanged = 1
    }
}
