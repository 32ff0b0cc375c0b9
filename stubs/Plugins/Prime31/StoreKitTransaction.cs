// Replacement for Prime31's StoreKitTransaction: one App Store transaction as the plugin reports it.
namespace Prime31
{
	public class StoreKitTransaction
	{
		public string productIdentifier;
		public StoreKitTransactionState transactionState;
	}
}
