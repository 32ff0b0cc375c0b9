/*
 * Configurations a build can be made with: Debug, Release or Profile.
 */
namespace Lorrorio.Unity.BuildTools
{
    public enum BuildConfiguration
    {
        Debug,
        Release,
        Profile,
    }
}
