/*
 * Declares UnityEvent subclasses for the upgrade vault. Product ids travel as strings, and other
 * events carry a Product, a ProductCategory, a bool or nothing. A dispatcher holds one readonly
 * instance of most of these and exposes each through a getter-only property. Unlike the other
 * dispatchers it is a MonoBehaviour rather than an EventDispatcher.
 */
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Model;
using UnityEngine;
using UnityEngine.Events;

namespace PRIDEREN.Events
{
	public class PurchaseBoosterProductEvent : UnityEvent<string> { }
	public class ClaimBoosterProductEvent : UnityEvent<string> { }
	public class OpeningBoosterProductEvent : UnityEvent { }
	public class ViewBoosterProductDetailsEvent : UnityEvent<string> { }
	public class CloseBoosterProductDetailsEvent : UnityEvent { }
	public class NextBoosterEvent : UnityEvent { }
	public class BoosterRefreshEvent : UnityEvent { }
	public class FinishedBoosterFlowEvent : UnityEvent {}
	public class ShowCustomPackEvent : UnityEvent<Product> { }
	public class ShowCategoryInformationEvent : UnityEvent<ProductCategory> { }
	public class OpenCategoryEvent : UnityEvent<bool> { }
	/// <summary>
	/// The namespace-level GoToPlaneswalkerEvent, separate from the nested type of the same name
	/// inside BoosterOpeningEventDispatcher.
	/// </summary>
	public class GoToPlaneswalkerEvent : UnityEvent {}
	public class FinishedPromotionPurchaseFlowEvent : UnityEvent { }
	public class DisablePurchaseButtonEvent: UnityEvent<bool> { }

	/// <summary>
	/// As a MonoBehaviour it is created by Unity when the component is added to a GameObject, and
	/// the field initializers run then. It implements IUpgradeVaultEventDispatcher instead of
	/// deriving from EventDispatcher.
	/// </summary>
	public class UpgradeVaultEventDispatcher : MonoBehaviour, IUpgradeVaultEventDispatcher
	{
		private readonly PurchaseBoosterProductEvent _onPurchaseBoosterProductEvent = new PurchaseBoosterProductEvent();
		private readonly ClaimBoosterProductEvent _onClaimBoosterProductEvent = new ClaimBoosterProductEvent();
		private readonly OpeningBoosterProductEvent _onOpeningBoosterProductEvent = new OpeningBoosterProductEvent();
		private readonly NextBoosterEvent _onNextBoosterEvent = new NextBoosterEvent();
		private readonly BoosterRefreshEvent _onBoosterRefreshEvent = new BoosterRefreshEvent();
		private readonly FinishedBoosterFlowEvent _onFinishedBoosterFlowEvent = new FinishedBoosterFlowEvent();
		private readonly DisablePurchaseButtonEvent _onDisablePurchaseButtonEvent = new DisablePurchaseButtonEvent();
		private readonly ShowCustomPackEvent _onShowCustomPackEvent = new ShowCustomPackEvent();
		private readonly ShowCategoryInformationEvent _onShowCategoryInformationEvent = new ShowCategoryInformationEvent();
		private readonly OpenCategoryEvent _onOpenCategoryEvent = new OpenCategoryEvent();
        private readonly FinishedPromotionPurchaseFlowEvent _onFinishedPromotionPurchaseFlowEvent = new FinishedPromotionPurchaseFlowEvent();
		private readonly GoToPlaneswalkerEvent _goToPlaneswalkerEvent = new GoToPlaneswalkerEvent();

		#region PROPERTIES

		/// <summary>
		/// Property names say Box where the backing fields say Booster; this one returns the
		/// purchase-booster event.
		/// </summary>
		public PurchaseBoosterProductEvent OnPurchaseBoxProductEvent
		{
			get { return _onPurchaseBoosterProductEvent; }
		}

		/// <summary>
		/// Returns the claim-booster event.
		/// </summary>
		public ClaimBoosterProductEvent OnClaimBoxProductEvent {
			get { return _onClaimBoosterProductEvent; }
		}

		/// <summary>
		/// Returns the opening-booster event.
		/// </summary>
		public OpeningBoosterProductEvent OnOpeningBoxProductEvent{
			get { return _onOpeningBoosterProductEvent; }
		}

		public NextBoosterEvent OnNextBoosterEvent
		{
			get { return _onNextBoosterEvent; }
		}
		public BoosterRefreshEvent OnBoosterRefreshEvent
		{
			get { return _onBoosterRefreshEvent; }
		}

		/// <summary>
		/// Returns the finished-booster-flow event.
		/// </summary>
		public FinishedBoosterFlowEvent OnFinishedBoxFlowEvent 
		{
			get { return _onFinishedBoosterFlowEvent; }
		}

		public DisablePurchaseButtonEvent OnDisablePurchaseButtonEvent 
		{
			get { return _onDisablePurchaseButtonEvent; }
		}

		public ShowCustomPackEvent OnShowCustomPackEvent 
		{
			get { return _onShowCustomPackEvent; }
		}

		public ShowCategoryInformationEvent OnShowCategoryInformationEvent 
		{
			get { return _onShowCategoryInformationEvent; }
		}

		public OpenCategoryEvent OnOpenCategoryEvent 
		{
			get { return _onOpenCategoryEvent; }
		}

        public FinishedPromotionPurchaseFlowEvent OnFinishedPromotionPurchaseFlowEvent 
        {
            get { return _onFinishedPromotionPurchaseFlowEvent; }
		}

		/// <summary>
		/// The property shares its name with its type, and it returns the one instance created with
		/// the component.
		/// </summary>
		public GoToPlaneswalkerEvent GoToPlaneswalkerEvent
		{
			get { return _goToPlaneswalkerEvent; }
		}

		#endregion
	}
}
