/*
 * Result state of a selection: active, success, error or canceled.
 */
namespace PRIDEREN.Selectors
{
    public enum SelectionStatus
    {
        Active = 0,
        Success = 1,
        Error = 2,
        Canceled = 3
    }
}
