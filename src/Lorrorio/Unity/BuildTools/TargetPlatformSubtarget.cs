/*
 * Platform subtargets; None is the only member.
 */
namespace Lorrorio.Unity.BuildTools
{
    public enum TargetPlatformSubtarget
    {
        None,
    }
}
