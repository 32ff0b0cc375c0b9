// Replacement for Prime31's StoreKitReceipt, the receipt in src/Prime31/StoreKit.cs's StoreKitAppReceipt
// (nothing reads its fields).
namespace Prime31
{
	public class StoreKitReceipt
	{
	}
}
