/*
 * Platforms a build can target; None is the zero, and default, value.
 */
namespace Lorrorio.Unity.BuildTools
{
    public enum TargetPlatform
    {
        None,
        Android,
        iOS,
    }
}
