namespace Solmevio.Network
{
    /// <summary>
    /// The network monitor that IMonitor implementations attach to; nothing in the game records
    /// through it.
    /// </summary>
    public class OktNetworkMonitor
    {
    }
}
