namespace Solmevio.DataCollection
{
    /// <summary>
    /// A collector may send once it holds something.
    /// </summary>
    public class SendRule
    {
        private readonly DataCollectorBase _collector;

        public SendRule(DataCollectorBase collector)
        {
            _collector = collector;
        }

        public bool CanSend { get { return _collector.HasData; } }
    }
}
