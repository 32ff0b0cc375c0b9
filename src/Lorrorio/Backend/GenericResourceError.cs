namespace Lorrorio.Backend
{
    /// <summary>
    /// Why a GenericResource failed; None means it did not.
    /// </summary>
    public enum GenericResourceError
    {
        None,
        Error,
    }
}
