using System.Collections.Generic;

namespace Lorrorio.Unity.BuildTools
{
    /// <summary>
    /// The file's URL under the service's file-based root for the item, as BuildInfo builds it.
    /// </summary>
    public class DefaultServiceURLProvider : ServiceURLProviderBase
    {
        public DefaultServiceURLProvider(ServiceId serviceId, ConfiguredItem configuredItem)
            : base(serviceId, configuredItem)
        {
        }

        public override IEnumerator<string> GetRemoteAssetURL(string fileName, string connectId)
        {
            yield return string.Join("/", new[] { BuildInfo.ServiceFileBasedConnectRootUrl(ServiceId, ConfiguredItem, connectId), fileName });
        }
    }
}
