// Replacement for Prime31's StoreKitTransactionState. Global, as ApplePurchaseService names it without Prime31.
public enum StoreKitTransactionState
{
	Purchasing,
	Purchased,
	Failed,
	Restored,
	Deferred
}
