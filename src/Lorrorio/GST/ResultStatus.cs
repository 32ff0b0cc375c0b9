namespace Lorrorio.GST
{
    /// <summary>
    /// Outcome of a store call. SUCCESS is the same value as Success: callers test either name.
    /// </summary>
    public enum ResultStatus
    {
        Success,
        SUCCESS = Success,
        Failure,
        NotLoggedIn,
        AlreadyOwned,
        UserCancelled,
    }
}
