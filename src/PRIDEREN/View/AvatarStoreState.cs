/*
 * Avatar store availability: none, available soon, or in the store.
 */
namespace PRIDEREN.View
{
    public enum AvatarStoreState
    {
        None = 0,
        WillBeAvailableSoon = 1,
        IsAvailableInStore = 2
    }
}
