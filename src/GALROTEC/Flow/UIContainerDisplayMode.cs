namespace GALROTEC.Flow
{
    /// <summary>
    /// How many items a container shows: as many as fit, one at a time, or all of them.
    /// </summary>
    public enum UIContainerDisplayMode
    {
        FitContainer,
        DisplayOne,
        DisplayAll,
    }
}
