/*
 * Compression choices for item packages; none is the only member.
 */
namespace Lorrorio.Unity.BuildTools
{
    public enum ConfiguredItemPackageCompressionType
    {
        none,
    }
}
