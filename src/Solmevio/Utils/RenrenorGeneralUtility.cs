namespace Solmevio.Utils
{
    /// <summary>
    /// OktGeneralUtility under the name some callers use.
    /// </summary>
    public class RenrenorGeneralUtility : OktGeneralUtility
    {
    }
}
