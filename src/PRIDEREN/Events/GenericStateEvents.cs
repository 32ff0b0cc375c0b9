/*
 * The only event a generic state raises is Close, with value zero.
 */
namespace PRIDEREN.Events
{
    public enum GenericStateEvents
    {
        Close = 0
    }
}
