/*
 * Exposes an item-purchase event under the property name onPurchaseBundle.
 */
namespace PRIDEREN.Events
{
    public interface IIAPItemEventDispatcher
    {
        PurchaseItemEvent onPurchaseBundle { get; }
    }
}
