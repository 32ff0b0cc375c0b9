/*
 * The only action offered after a connection error is Retry, with value zero.
 */
namespace PRIDEREN.Events
{
    public enum ConnectionErrorEvents
    {
        Retry = 0
    }
}
