namespace GALROTEC.Flow
{
    /// <summary>
    /// Whether a container's content stops at its ends or can be pulled past them and springs back.
    /// </summary>
    public enum BorderClampStyle
    {
        Elastic,
        Clamped,
    }
}
