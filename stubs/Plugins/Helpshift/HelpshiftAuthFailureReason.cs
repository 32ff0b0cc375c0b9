// Replacement for the Helpshift SDK's HelpshiftAuthFailureReason.
namespace Helpshift
{
	public enum HelpshiftAuthFailureReason
	{
		AUTH_TOKEN_NOT_PROVIDED,
		INVALID_AUTH_TOKEN
	}
}
