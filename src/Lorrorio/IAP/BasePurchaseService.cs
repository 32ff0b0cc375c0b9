namespace Lorrorio.IAP
{
    /// <summary>
    /// Base of the game's purchase flows that sit on top of the store's IPurchaseService.
    /// </summary>
    public abstract class BasePurchaseService
    {
    }
}
