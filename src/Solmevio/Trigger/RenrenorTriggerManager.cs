namespace Solmevio.Trigger
{
    /// <summary>
    /// OktTriggerManager under the name some callers use.
    /// </summary>
    public class RenrenorTriggerManager : OktTriggerManager
    {
    }
}
