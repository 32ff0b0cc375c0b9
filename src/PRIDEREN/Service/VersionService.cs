using System.Collections.Generic;

namespace PRIDEREN.Service
{
    /// <summary>
    /// The versions the server expects: of the client and its static data, and the static data
    /// version that overrides it.
    /// </summary>
    public static class VersionService
    {
        public static IEnumerator<IServiceRequestStatus> InitializeVersion()
        {
            return ProfileService.Wait(ApplicationContextProxy.Backend.GetVersion(), (payload) => ApplicationContextProxy.VersionModel.Initialize(payload));
        }

        public static IEnumerator<IServiceRequestStatus> UpdateOverrideDataVersion()
        {
            return ProfileService.Wait(ApplicationContextProxy.Backend.GetOverrideDataVersion(), (payload) => ApplicationContextProxy.VersionModel.OverridedDataVersion = payload.Version);
        }
    }
}
