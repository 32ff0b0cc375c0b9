using System.Collections.Generic;

namespace Lorrorio.Unity.BuildTools
{
    /// <summary>
    /// Gives the URL of a remote file of one configured item on one service; the enumerator's last
    /// value is the URL.
    /// </summary>
    public abstract class ServiceURLProviderBase
    {
        protected ServiceURLProviderBase(ServiceId serviceId, ConfiguredItem configuredItem)
        {
            ServiceId = serviceId;
            ConfiguredItem = configuredItem;
        }

        public ServiceId ServiceId { get; private set; }
        public ConfiguredItem ConfiguredItem { get; private set; }

        public abstract IEnumerator<string> GetRemoteAssetURL(string fileName, string connectId);
    }
}
