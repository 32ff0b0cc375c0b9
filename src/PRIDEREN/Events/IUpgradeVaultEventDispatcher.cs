/*
 * Events for the upgrade-vault flow: buying, claiming, opening and advancing boosters, finishing
 * the box flow, disabling the purchase button, showing or opening a category, finishing a
 * promotion purchase, and going to a planeswalker. Several property names say Box while their
 * types say Booster.
 */
namespace PRIDEREN.Events
{
    public interface IUpgradeVaultEventDispatcher
    {
        PurchaseBoosterProductEvent OnPurchaseBoxProductEvent { get; }

        ClaimBoosterProductEvent OnClaimBoxProductEvent { get; }

        OpeningBoosterProductEvent OnOpeningBoxProductEvent { get; }

        NextBoosterEvent OnNextBoosterEvent { get; }

        FinishedBoosterFlowEvent OnFinishedBoxFlowEvent { get; }

        DisablePurchaseButtonEvent OnDisablePurchaseButtonEvent { get; }

        ShowCategoryInformationEvent OnShowCategoryInformationEvent { get; }

        OpenCategoryEvent OnOpenCategoryEvent { get; }

        FinishedPromotionPurchaseFlowEvent OnFinishedPromotionPurchaseFlowEvent { get; }

        GoToPlaneswalkerEvent GoToPlaneswalkerEvent { get; }
    }
}
