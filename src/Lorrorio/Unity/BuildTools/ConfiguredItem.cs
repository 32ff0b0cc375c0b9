namespace Lorrorio.Unity.BuildTools
{
    /// <summary>
    /// What a build or a download is about; the names are part of the BuildInfo keys and paths.
    /// </summary>
    public enum ConfiguredItem
    {
        none,
        app,
        bundle,
        configuration,
        data,
    }
}
