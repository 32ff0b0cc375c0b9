/*
 * Drives the planeswalker and deck screen. Start waits until Initialized is set, reads the
 * profile's current planeswalker, subscribes to deck-building, progression and close events, and
 * wires the selection, list, filter and detail views. Selecting a planeswalker swaps the list for
 * the detail view and rebinds its buttons. Health, experience and close events then lead into
 * OnDataUpdated, which reloads the planeswalker from the collection and redraws the views. Holding
 * the experience button turns on experience gain through the progression dispatcher, and buying
 * runs a transaction coroutine that ignores new purchases while one is pending.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.View;
using UnityEngine;
using UnityEngine.Events;

namespace PRIDEREN.Controller
{
	public class PlaneswalkerDeckController : MonoBehaviour
	{
		public MainMenuEventDispatcher MainMenuEventDispatcher { get; set; }

		public GenericStateEventDispatcher GenericStateEventDispatcher { get; set; }

		public DeckBuildingEventDispatcher EventDispatcher { get; set; }

		public DeckEditEventDispatcher DeckEditEventDispatcher { get; set; }

		public UGUIPlaneswalkerSelectionView PlaneswalkerSelectionView { get; set; }

		public PlaneswalkerDetailView PlaneswalkerDetailView { get; set; }

		public DeckAndPlaneswalkerListView PlaneswalkerListView { get; set; }

		public DeckListView DeckListView { get; set; }

		public UGUIDeckListView DeckDetailedList { get; set; }

		public PwDeckFilterController FilterController { get; set; }

		public PlaneswalkerDeckTutorial Tutorial { get; set; }

		public ProgressionEventDispatcher ProgressionEventDispatcher { get; set; }

		public Planeswalker CurrentPlaneswalker { get; private set; }

		public bool Initialized { get; set; }

		private bool _isAnimating;

		/// <summary>
		/// Set while DoBuyProduct waits on a transaction, so OnBuyProduct ignores further presses
		/// until it finishes, whether or not the purchase succeeded.
		/// </summary>
		private bool _isProcessingRequest;

		/// <summary>
		/// True only after OnHoldGainExperience actually turned on experience gain, so a release
		/// without a successful hold, such as with no soft currency, sends no
		/// DisableExperienceGain.
		/// </summary>
		private bool _isExperienceGainEnabled;

		/// <summary>
		/// Picks whose CurrentViewCount SetFilterString reports: the planeswalker selection view
		/// when true, the detailed deck list when false.
		/// </summary>
		private bool _showingPlaneswalkers;
		/// <summary>
		/// Level recorded at selection or at the last level change; OnExperienceUpdated compares
		/// against it to detect a level-up and run a full data refresh.
		/// </summary>
		private int m_iCurrentLevel;

		/// <summary>
		/// Runs as a coroutine so the wiring waits, one frame at a time, until Initialized is set;
		/// every later step dereferences the dispatchers and views, which must be assigned by then.
		/// </summary>
		private IEnumerator Start()
		{
			while (!Initialized)
			{
				yield return null;
			}
			CurrentPlaneswalker = ApplicationContextProxy.UserProfile.CurrentPlaneswalker;
			m_iCurrentLevel = CurrentPlaneswalker.Level;
			EventDispatcher.OnDeckUpdated.AddListener(OnDeckUpdated);
			EventDispatcher.OnTransformPlaneswalkerEvent.AddListener(OnTransformPlaneswalker);

			ProgressionEventDispatcher.AddListener(ProgressionEvents.UserFinishedView, OnTrainingEnd);
			ProgressionEventDispatcher.AddListener(ProgressionEvents.CommitExperienceGain, OnTrainingStart);
			ProgressionEventDispatcher.AddListener(ProgressionEvents.HealthUpdated, OnHealthUpdated);
			ProgressionEventDispatcher.AddListener(ProgressionEvents.ExperienceUpdated, OnExperienceUpdated);
			GenericStateEventDispatcher.AddListener(GenericStateEvents.Close, OnDataUpdated);

			PlaneswalkerDetailView.HeaderView.OnBuy.AddListener(OnBuyPlaneswalkerPressed);
			// Falls back to a fresh parameters object when the menu parameter is null or of
			// another type.
			DeckBuildingStateParameters pParameters = MainMenuEventDispatcher.Parameter as DeckBuildingStateParameters ?? new DeckBuildingStateParameters();
			bool bHidePlaneswalkerTab = pParameters.HidePlaneswalkerTab;
			if (!bHidePlaneswalkerTab)
			{
				PlaneswalkerSelectionView.Show();
			}
			else
			{
				PlaneswalkerSelectionView.Hide();
			}
			PlaneswalkerSelectionView.OnPlaneswalkerSelected.AddListener(OnSelectPlaneswalker);
			PlaneswalkerListView.OnShowPlaneswalkers.AddListener(OnShowPlaneswalker);
			PlaneswalkerListView.OnShowDecks.AddListener(OnShowDecks);
			// Starts on the planeswalker tab and applies the current filter once before listening
			// for changes, so the counts and lists are correct from the first frame.
			OnShowPlaneswalker();

			OnFilterChanged();
			FilterController.OnFilterChanged.AddListener(OnFilterChanged);

			// Planeswalker infos depend on product data; when it is not cached yet, the update
			// runs as the AcquireCache callback instead.
			if (ApplicationContextProxy.ApplicationContext.DataCache.HasCachedData(DataCache.Cache.PlaneswalkerProducts))
			{
				PlaneswalkerSelectionView.UpdatePlaneswalkerInfos();
			}
			else
			{
				ApplicationContextProxy.ApplicationContext.DataCache.AcquireCache(DataCache.Cache.PlaneswalkerProducts, PlaneswalkerSelectionView.UpdatePlaneswalkerInfos);
			}

			Tutorial.DeckBuildingEventDispatcher = EventDispatcher;
			Tutorial.DeckEditEventDispatcher = DeckEditEventDispatcher;
			// Another screen can pass a planeswalker through the edit dispatcher to open straight
			// on its detail; the parameter is cleared after use so it is not applied a second
			// time.
			Planeswalker planeswalker = DeckEditEventDispatcher.ParameterObject as Planeswalker;
			if (planeswalker != null)
			{
				OnSelectPlaneswalker(planeswalker);
				DeckEditEventDispatcher.ParameterObject = null;
			}
		}

		/// <summary>
		/// Removes the listeners added in Start so the dispatchers and views stop calling into this
		/// destroyed component.
		/// </summary>
		private void OnDestroy()
		{
			EventDispatcher.OnDeckUpdated.RemoveListener(OnDeckUpdated);
			ProgressionEventDispatcher.RemoveListener(ProgressionEvents.UserFinishedView, OnTrainingEnd);
			ProgressionEventDispatcher.RemoveListener(ProgressionEvents.CommitExperienceGain, OnTrainingStart);
			ProgressionEventDispatcher.RemoveListener(ProgressionEvents.HealthUpdated, OnHealthUpdated);
			ProgressionEventDispatcher.RemoveListener(ProgressionEvents.ExperienceUpdated, OnExperienceUpdated);
			GenericStateEventDispatcher.RemoveListener(GenericStateEvents.Close, OnDataUpdated);
			PlaneswalkerDetailView.HeaderView.OnBuy.RemoveListener(OnBuyPlaneswalkerPressed);

			PlaneswalkerSelectionView.OnPlaneswalkerSelected.RemoveListener(OnSelectPlaneswalker);
			FilterController.OnFilterChanged.RemoveListener(OnFilterChanged);
		}

		private void OnDeckUpdated()
		{
			PlaneswalkerSelectionView.UpdatePlaneswalkerInfos();
			DeckListView.RefreshData();
			DeckDetailedList.ShowDecks(FilterController);
		}

		private void OnShowPlaneswalker()
		{
			_showingPlaneswalkers = true;
			SetFilterString();
		}

		private void OnShowDecks()
		{
			_showingPlaneswalkers = false;
			SetFilterString();
		}

		/// <summary>
		/// Writes the visible tab's item count into the localized filter label and shows the
		/// no-match object when that count is zero or below; with 3 planeswalkers shown, the
		/// General_Filters text is formatted with 3.
		/// </summary>
		private void SetFilterString()
		{
			int iStringVal;
			if (_showingPlaneswalkers)
			{
				iStringVal = PlaneswalkerSelectionView.CurrentViewCount;
			}
			else
			{
				iStringVal = DeckDetailedList.CurrentViewCount;
			}

			PlaneswalkerListView.FilterText.text = string.Format(Lorrorio.Localization.Localization.GetString("General_Filters"), iStringVal);
			PlaneswalkerListView.NoMatch.SetActive(iStringVal <= 0);
		}

		/// <summary>
		/// The deck list and planeswalker infos are refreshed before SetFilterString so the label
		/// reads their updated counts.
		/// </summary>
		private void OnFilterChanged()
		{
			DeckDetailedList.ShowDecks(FilterController);
			PlaneswalkerSelectionView.UpdatePlaneswalkerInfos();
			SetFilterString();
		}

		private void OnTrainingStart()
		{
			PlaneswalkerSelectionView.EnableInputs(false);
		}

		/// <summary>
		/// Reselecting the same planeswalker after training redraws its bars and detail, then
		/// reopens the inputs that OnTrainingStart closed.
		/// </summary>
		private void OnTrainingEnd()
		{
			OnSelectPlaneswalker(CurrentPlaneswalker);
			PlaneswalkerSelectionView.EnableInputs(true);
		}

		private void OnTransformPlaneswalker()
		{
			// Refresh info view.
			OnSelectPlaneswalker(CurrentPlaneswalker);
		}

		/// <summary>
		/// Listeners hear about the selection before the planeswalker switches. Health and
		/// experience are redrawn without a data refresh because OnDataUpdated runs once at the
		/// end. Each button and hold or release event is cleared before its listener is added, so
		/// repeated selections don't stack handlers.
		/// </summary>
		private void OnSelectPlaneswalker(Planeswalker pPlaneswalker)
		{
			EventDispatcher.OnPlaneswalkerSelected.Invoke();

			CurrentPlaneswalker = pPlaneswalker;
			m_iCurrentLevel = CurrentPlaneswalker.Level;
			OnHealthUpdated(false);
			OnExperienceUpdated(false);

			PlaneswalkerListView.Hide();
			PlaneswalkerDetailView.gameObject.SetActive(true);
			PlaneswalkerDetailView.ShowDetail(CurrentPlaneswalker, true, Tutorial);

			PlaneswalkerDetailView.BackButton.onClick.RemoveAllListeners();
			PlaneswalkerDetailView.BackButton.onClick.AddListener(ShowPlaneswalkerList);

			PlaneswalkerDetailView.OnHoldExperience.RemoveAllListeners();
			PlaneswalkerDetailView.OnHoldExperience.AddListener(OnHoldGainExperience);

			PlaneswalkerDetailView.OnReleaseExperience.RemoveAllListeners();
			PlaneswalkerDetailView.OnReleaseExperience.AddListener(OnReleaseDisableExperience);

			OnDataUpdated();
		}

		/// <summary>
		/// Progression event handler; passing true makes the health change also refresh the
		/// planeswalker data and views.
		/// </summary>
		private void OnHealthUpdated()
		{
			OnHealthUpdated(true);
		}

		private void OnHealthUpdated(bool a_bUpdateData)
		{
			// The heal button shows only while predicted HP is below max, and its listener is
			// reset each time so a single HealClicked handler stays bound.
			PlaneswalkerDetailView.HealButton.gameObject.SetActive(CurrentPlaneswalker.PredictedCurrentHp < CurrentPlaneswalker.MaxHp);
			PlaneswalkerDetailView.HealButton.onClick.RemoveAllListeners();
			PlaneswalkerDetailView.HealButton.onClick.AddListener(HealClicked);
			if (a_bUpdateData)
			{
				OnDataUpdated();
			}
		}

		private void OnDataUpdated()
		{
			OnDataUpdated(false);
		}

		/// <summary>
		/// Replaces CurrentPlaneswalker with the collection's entry looked up by StaticId, so the
		/// views show current profile data; with a_bUpdateFilter true, as after a purchase, the
		/// filter panel is also closed.
		/// </summary>
		private void OnDataUpdated(bool a_bUpdateFilter)
		{
			if (CurrentPlaneswalker != null)
			{
				CurrentPlaneswalker = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkerByStaticId(CurrentPlaneswalker.StaticId, true, null);
				PlaneswalkerDetailView.HeaderView.Setup(CurrentPlaneswalker);
			}
			PlaneswalkerSelectionView.UpdatePlaneswalkerInfos();
			// The detail is redrawn only while it is visible; when the list is showing, only the
			// selection infos update.
			if (PlaneswalkerDetailView.Visible)
			{
				PlaneswalkerDetailView.ShowDetail(CurrentPlaneswalker, true, Tutorial);
				PlaneswalkerDetailView.HeaderView.OnGainExp(CurrentPlaneswalker);
			}
			if (a_bUpdateFilter)
			{
				FilterController.OnCloseFilters();
			}
		}

		/// <summary>
		/// Back-button handler; leaving the detail also clears AlternateFormActive on the current
		/// planeswalker.
		/// </summary>
		private void ShowPlaneswalkerList()
		{
			PlaneswalkerListView.Show();
			PlaneswalkerDetailView.Hide();
			if (CurrentPlaneswalker != null)
			{
				CurrentPlaneswalker.AlternateFormActive = false;
			}
		}

		private void HealClicked()
		{
			// HP is checked again at click time. The planeswalker reaches the regenerate handler
			// through the shared menu Parameter, which must be set before the event is triggered.
			if (CurrentPlaneswalker.PredictedCurrentHp < CurrentPlaneswalker.MaxHp)
			{
				MainMenuEventDispatcher.Parameter = CurrentPlaneswalker;
				MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.RegeneratePlaneswalker);
			}
		}

		/// <summary>
		/// Event handler variant: a level change since the last check records the new level and
		/// forces a full data refresh; otherwise only the bar and header update.
		/// </summary>
		private void OnExperienceUpdated()
		{
			bool bUpdateData = false;
			int iNewLevel = CurrentPlaneswalker.Level;
			if (iNewLevel != m_iCurrentLevel)
			{
				bUpdateData = true;
				m_iCurrentLevel = iNewLevel;
			}
			OnExperienceUpdated(bUpdateData);
		}

		private void OnExperienceUpdated(bool updateData)
		{
			// Fills the bar by the share of the current level's span already earned: with
			// ExperienceRequired 500, CurrentExperience 400 and AdditionalExperienceRequired 200,
			// the value is 1 - 100/200 = 0.5. Casting the divisor to float keeps the division
			// fractional.
			PlaneswalkerDetailView.ExperienceBar.Value = 1.0f - (CurrentPlaneswalker.ExperienceRequired - CurrentPlaneswalker.CurrentExperience) / (float)CurrentPlaneswalker.AdditionalExperienceRequired;

			if (updateData)
			{
				OnDataUpdated();
			}
			else
			{
				PlaneswalkerDetailView.HeaderView.OnGainExp(CurrentPlaneswalker);
			}
		}

		/// <summary>
		/// With no soft currency, the out-of-currency event fires instead and the flag stays false;
		/// otherwise the planeswalker is handed to the progression side before gain is enabled.
		/// </summary>
		private void OnHoldGainExperience()
		{
			if (ApplicationContextProxy.UserProfile.Currency.Soft <= 0)
			{
				MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.OutOfCurrency);
				return;
			}
			ProgressionEventDispatcher.SetPlaneswalker.Invoke(CurrentPlaneswalker);
			ProgressionEventDispatcher.TriggerEvent(ProgressionEvents.EnableExperienceGain);
			_isExperienceGainEnabled = true;
		}

		private void OnReleaseDisableExperience()
		{
			if (!_isExperienceGainEnabled)
			{
				return;
			}
			_isExperienceGainEnabled = false;
			ProgressionEventDispatcher.TriggerEvent(ProgressionEvents.DisableExperienceGain);
		}

		/// <summary>
		/// Buys only when the current planeswalker yields a product; if it yields none, the press
		/// does nothing.
		/// </summary>
		private void OnBuyPlaneswalkerPressed()
		{
			Product product = CurrentPlaneswalker.GetProduct();
			if (product != null)
			{
				OnBuyProduct(product);
			}
			else
			{
				Product productAnyAlt = CurrentPlaneswalker.GetProduct();
				if (productAnyAlt != null)
				{
					OnBuyProduct(productAnyAlt);
				}
			}
		}

		/// <summary>
		/// Presses while a request is pending are dropped. A purchase starts only when all three
		/// balances cover their prices. A hard-currency shortfall opens the hard-currency store,
		/// and any other shortfall raises out-of-currency: with enough hard currency but 50 soft
		/// against a 100 soft price, out-of-currency fires.
		/// </summary>
		private void OnBuyProduct(Product product)
		{
			if (!_isProcessingRequest)
			{
				if (ApplicationContextProxy.UserProfile.Currency.Soft >= product.SoftCurrencyPrice && ApplicationContextProxy.UserProfile.Currency.Hard >= product.HardCurrencyPrice && ApplicationContextProxy.UserProfile.Currency.Elite >= product.EliteCurrencyPrice)
				{
					StartCoroutine(DoBuyProduct(product));
				}
				else if (ApplicationContextProxy.UserProfile.Currency.Hard < product.HardCurrencyPrice)
				{
					SingletonBehaviour<MixpanelManager>.Instance.OpenStoreMethod = MixpanelManager.StoreMethod.OutOfCoins;
					MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.HardCurrencyStore);
				}
				else
				{
					MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.OutOfCurrency); 
				}
			}
		}

		/// <summary>
		/// Polls the transaction every frame until it completes. On success the product's rewards
		/// replace the shared reward list before OnClaimReward fires. The purchase is tracked under
		/// the name of the product's first planeswalker id, which must exist, with the elite price
		/// if above zero, else the soft price if above zero, else the hard price. The views then
		/// refresh with the filter closed. The flag is cleared either way.
		/// </summary>
		private IEnumerator DoBuyProduct(Product product)
		{
			_isProcessingRequest = true;
			ProductTransactionRepo productTransactionRepo = ApplicationContextProxy.ProductTransactionRepo;
			string transactionId = productTransactionRepo.CreateProductTransaction(product, 1, string.Empty);
			while (!productTransactionRepo.IsProductTransactionCompleted(transactionId))
			{
				yield return null;
			}
			bool flag = productTransactionRepo.IsProductTransactionSuccessful(transactionId);
			if (flag)
			{
				RewardController.CurrentRewards.Clear();
				RewardController.CurrentRewards.AddRange(product.GetRewards());
				SingletonBehaviour<MixpanelManager>.Instance.RewardSource = "Vault";
				ApplicationContextProxy.ApplicationContext.ApplicationDispatcher.TriggerEvent(ApplicationEvents.OnClaimReward);
				string planeswalkerId = product.PlaneswalkerIds[0];
				Entity planeswalker = ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>().GetPlaneswalker(planeswalkerId);
				SingletonBehaviour<MixpanelManager>.Instance.TrackPurchasePlaneswalker(planeswalker.Name, (product.EliteCurrencyPrice > 0) ? product.EliteCurrencyPrice : ((product.SoftCurrencyPrice > 0) ? product.SoftCurrencyPrice : product.HardCurrencyPrice));
				OnDataUpdated(true);
			}
			_isProcessingRequest = false;
		}
	}

	/// <summary>
	/// Shows the themed-deck selection popup; the first deck selected after that marks the
	/// themed-deck tutorial complete, saves it to the backend and removes the popup.
	/// </summary>
	public class PlaneswalkerDeckTutorial : MonoBehaviour
	{
		/// <summary>
		/// The tabs of the planeswalker screen by index: the planeswalkers first, then the decks.
		/// </summary>
		public static class PlaneswalkerTabNames
		{
			public const int DECK = 1;
		}

		[SerializeField]
		private GameObject _tutorialPopupSelectDeck;

		/// <summary>
		/// Holds at most one popup instance: each show destroys the previous one, and the popup is
		/// destroyed along with this component.
		/// </summary>
		private GameObject _currentPopup;

		private MainMenuContext _menuContext;


		public DeckBuildingEventDispatcher DeckBuildingEventDispatcher { get; set; }

		public DeckEditEventDispatcher DeckEditEventDispatcher { get; set; }

		private void OnDestroy()
		{
			if (_currentPopup != null)
			{
				Destroy(_currentPopup);
			}
		}
		/// <summary>
		/// Queues the profile tutorial save and waits until the repo reports the request completed;
		/// it is started on the shared coroutine helper, so it isn't tied to this component's
		/// lifetime.
		/// </summary>
		private IEnumerator UpdateTutorial()
		{
			IServiceRequestFactory requestFactory = ServiceRequestFactory.CreateFactory(ProfileService.SetTutorial);
			BackendServiceRequestRepo backendServiceRequestRepo = ApplicationContextProxy.BackendServiceRequestRepo;
			int requestTutoId = backendServiceRequestRepo.QueueBackendServiceRequest(Lorrorio.Localization.Localization.GetString("Service_Profile_SetTutorial"), requestFactory, new BackendServiceRequestSettings(true, false, -1, null, false, false)
			{
				AllowCancelOnError = true
			});
			while (!backendServiceRequestRepo.IsBackendServiceRequestCompleted(requestTutoId))
			{
				yield return null;
			}
		}

		public void ShowCompletedThemedDeckSeletion()
		{
			if (_currentPopup != null)
			{
				Destroy(_currentPopup);
			}
			_currentPopup = Instantiate(_tutorialPopupSelectDeck, Vector3.zero, Quaternion.identity);

			// The listener removes itself on the first deck selection.
			DeckBuildingEventDispatcher.OnDeckSelected.AddListener(OnCompletedThemedDeckSelected);
		}

		private void OnCompletedThemedDeckSelected()
		{
			// Sets the profile flags, queues the save, then unsubscribes so later deck selections
			// do nothing here.
			ApplicationContextProxy.UserProfile.Tutorials.CompletedThemedDeckFTUE = true;
			ApplicationContextProxy.UserProfile.ModifiedTutorial = true;
			SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(UpdateTutorial());
			DeckBuildingEventDispatcher.OnDeckSelected.RemoveListener(OnCompletedThemedDeckSelected);
			Destroy(_currentPopup);
		}
	}
}
