namespace Lorrorio.Unity.BuildTools
{
    /// <summary>
    /// The remote services that BuildInfo holds connection settings for.
    /// </summary>
    public enum ServiceId
    {
        AmazonS3Pull,
        LorrorioGameGateway,
        LorrorioGameKillswitch,
        SVN,
        PlayFab,
    }
}
