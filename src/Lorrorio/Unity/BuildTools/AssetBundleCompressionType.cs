/*
 * Asset bundle compression choices; uncompressed is the only member.
 */
namespace Lorrorio.Unity.BuildTools
{
    public enum AssetBundleCompressionType
    {
        uncompressed,
    }
}
