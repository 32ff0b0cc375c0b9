namespace Solmevio.Utils
{
    /// <summary>
    /// OktStopwatch under the name some callers use.
    /// </summary>
    public class RenrenorStopwatch : OktStopwatch
    {
        public RenrenorStopwatch(bool bScaledTime = true) : base(bScaledTime)
        {
        }
    }
}
