/*
 * Exposes the bundle-purchase event through the onPurchaseBundle property.
 */
namespace PRIDEREN.Events
{
    public interface IIAPBundleEventDispatcher
    {
        PurchaseBundleEvent onPurchaseBundle { get; }
    }
}
