/*
 * Zendesk support destinations: help center, new request, or feedback.
 */
namespace PRIDEREN.View
{
    public enum ZendeskDestination
    {
        HelpCenter = 0,
        CreateRequest = 1,
        Feedback = 2
    }
}
