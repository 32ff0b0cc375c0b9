namespace PRIDEREN.Service
{
    /// <summary>
    /// What a purchase gave: the items the server changed, the currencies earned (the product's
    /// and the bonuses the server logged), and the server's answer.
    /// </summary>
    public class PurchaseResult
    {
        public InfoItems Items { get; set; }

        public MagicContext Payload { get; set; }

        public Lorrorio.GST.ResultStatus Result { get; set; }

        public int SoftCurrencyEarned { get; private set; }

        public int HardCurrencyEarned { get; private set; }

        public int EliteCurrencyEarned { get; private set; }

        public int BasicCurrencyEarned { get; private set; }

        public void AddSoftCurrency(int amount)
        {
            SoftCurrencyEarned += amount;
        }

        public void AddHardCurrency(int amount)
        {
            HardCurrencyEarned += amount;
        }

        public void AddEliteCurrency(int amount)
        {
            EliteCurrencyEarned += amount;
        }

        public void AddBasicCurrency(int amount)
        {
            BasicCurrencyEarned += amount;
        }
    }
}
