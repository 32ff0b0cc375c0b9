/*
 * Network monitor hookup: attach a monitor, destroy it, and toggle recording.
 */
namespace Solmevio.Network
{
    public interface IMonitor
    {
        void SetupMonitor(OktNetworkMonitor pMonitor);

        void Destroy();

        bool Record { get; set; }
    }
}
