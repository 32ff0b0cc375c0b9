/*
 * Message categories: default or VIP.
 */
namespace PRIDEREN.Service
{
    public enum MessageType
    {
        Default = 0,
        Vip = 1
    }
}
