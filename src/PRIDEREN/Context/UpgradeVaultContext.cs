/*
 * Presentation-state context for the upgrade vault screen. It exposes the screen's controllers and
 * tab view, and registers itself as a static Instance from Awake until OnDestroy. On Start it
 * picks the opening tab from the player's tutorial progress. OnFocusChanged turns the canvas
 * rendering on and off.
 */
using PRIDEREN.Events;
using PRIDEREN.Service;

using UnityEngine;


using Lorrorio.Unity.PresentationManager;

using PRIDEREN.Controller;
using PRIDEREN.Utilities;

namespace PRIDEREN.Context
{
	public class UpgradeVaultContext : PresentationStateContext {
		[SerializeField, PresentationStateContextField(0)]
		private UpgradeVaultContext _self;
		
		[SerializeField, PresentationStateContextField(1)]
		private GameObject _root;
		
		[SerializeField]
		private BoosterController _boosterController;
		
		[SerializeField]
		private PromotionsController _promotionsController;
		
		[SerializeField]
		private PlaneswalkerVaultController _planeswalkerController;

		[SerializeField]
		private SubscriptionPlansController m_pSubscriptionPlansController;

		[SerializeField]
		private UGUITabView _tabView;

		[SerializeField]
		private Canvas _canvas;
		
		
		
		/// <summary>
		/// Read once, in Start. It has to be set before then; if it is not, the screen opens on tab
		/// 0.
		/// </summary>
		public int StartingTab { get; set; }
		
		public GameObject Root {
			get { return this._root; }
		}
		
		public BoosterController BoosterController {
			get { return this._boosterController; }
		}
		
		public PromotionsController PromotionsController {
			get { return this._promotionsController; }
		}
		
		public PlaneswalkerVaultController PlaneswalkerController {
			get { return this._planeswalkerController; }
		}
		
		public SubscriptionPlansController SubscriptionPlansController
		{
			get { return m_pSubscriptionPlansController; }
		}

		private static UpgradeVaultContext _instance;
		public static UpgradeVaultContext Instance {
			get { return _instance; }
		}
		
		public UGUITabView TabView {
			get { return this._tabView; }
		}
		
		
		public override void Awake() {
			base.Awake();
			
			// A duplicate only logs an error. It still replaces the existing reference, so
			// Instance points to the newest context.
			if (_instance != null) {
				Debug.LogError("Multiple instance of deck building context detected");
			}
			
			_instance = this;
		}
		
		private void Start() {
			// This branch runs for players who have finished the Nissa trials but not the menu
			// FTUE. They are locked to tab 0: the loop starts at index 1 and marks every other tab
			// inactive.
			if (!ApplicationContextProxy.UserProfile.Tutorials.CompletedMenuTutorialFTUE
			    && ApplicationContextProxy.UserProfile.Tutorials.CompletedNissaTrials) {
				_tabView.SetSelectedTab(0, true);
				for (int i = 1, tabCount = this._tabView.GetTabCount(); i < tabCount; i++) {
					this._tabView.SetTabInactive(i, true);
				}
			} else {
				_tabView.SetSelectedTab(this.StartingTab, true);
			}
		}


		public override void OnDestroy() {
			base.OnDestroy();
			// Instance is cleared no matter which object currently holds it.
			_instance = null;
		}

		public void HideEffectHelpPopup()
	    {
	        PRIDEREN.Effects.EffectController.ShowEffectHelpPopup(false, null, null);
	    }

		public void OnFocusChanged(bool focused) {
			// Only the Canvas component is toggled. Its GameObject and children stay active while
			// the screen is unfocused.
			this._canvas.enabled = focused;
		}
	}
}
