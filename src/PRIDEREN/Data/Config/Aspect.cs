namespace PRIDEREN.Data.Config
{
    /// <summary>
    /// The screen orientation the camera lays the board out for.
    /// </summary>
    public enum Aspect
    {
        Portrait,
        Landscape,
    }
}
