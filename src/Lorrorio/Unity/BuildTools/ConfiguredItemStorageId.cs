namespace Lorrorio.Unity.BuildTools
{
    /// <summary>
    /// Where a configured item's files can be found, in the order BuildInfo lists them.
    /// </summary>
    public enum ConfiguredItemStorageId
    {
        none,
    }
}
