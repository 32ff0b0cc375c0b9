/*
 * Stores a build can target, with None as the default value.
 */
namespace Lorrorio.Unity.BuildTools
{
    public enum StoreId
    {
        None,
        GooglePlay,
        Amazon,
    }
}
