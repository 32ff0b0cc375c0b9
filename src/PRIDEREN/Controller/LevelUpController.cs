/*
 * Turns soft currency into planeswalker experience while gain is enabled. Update spends currency
 * each frame and applies experience locally. When gain is disabled, the total is committed as a
 * product transaction and the coroutine waits for it; on failure the currency and experience are
 * given back. After the player finishes the result view, color mastery tier-ups are shown one at a
 * time. Nothing happens until Start has seen a login and loaded the product.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using PRIDEREN.Events;
using PRIDEREN.Service;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.View;

using DarkTonic.MasterAudio;

namespace PRIDEREN.Controller
{
    public class LevelUpController : MonoBehaviour
    {
        /// <summary>
        /// Multiplier in Update: at 1, gain runs at about one level's additional experience per
        /// second, limited by the caps there.
        /// </summary>
        private const float DurationPerLevel = 1;
		private const string SfxXpLoop = "Sfx_PW_Level_Up_Menu_Score_loop";
		private const string SfxLevelUp = "Sfx_PW_Level_Up_Menu";

		[SerializeField]
		private ProgressionEventDispatcher _eventDispatcher;

		[SerializeField]
		private TierUpEventDispatcher _tierUpEventDispatcher;

		[SerializeField]
		private ResultView _resultView;

		/// <summary>
		/// Running totals for the current gain session; they set the purchase quantity and are what
		/// FailWithError rolls back.
		/// </summary>
		private int _totalExperience;
		private int _totalCost;
		private int _previousHp;

        public int LevelBeforeGainingExp { get; private set; }

		private State _state;

		private Product _product;

		/// <summary>
		/// Mastery tier of each color taken just before the commit; CheckTierUp compares against
		/// these.
		/// </summary>
		private int _redTierIndexBeforeLevelUp;
		private int _blueTierIndexBeforeLevelUp;
		private int _greenTierIndexBeforeLevelUp;
		private int _blackTierIndexBeforeLevelUp;
		private int _whiteTierIndexBeforeLevelUp;

		private bool _isShowingTierUp = false;

		/// <summary>
		/// When set by the SetPlaneswalker event, this planeswalker is used in place of the
		/// profile's current one.
		/// </summary>
		private Planeswalker _setPlaneswalker;

		private enum State
		{
			Initializing,
			Idle,
			GainingExperience,
			WaitingForService,
			UserConfirmation
		}

		/// <summary>
		/// _state starts as Initializing, the enum's first value, so Update does nothing until this
		/// loop sees a login. Until LoadProducts finishes, _product is null and enabling or
		/// disabling gain only logs an error.
		/// </summary>
		private IEnumerator Start()
		{
			while (!ApplicationContextProxy.UserProfile.IsLoggedIn())
			{
				yield return null;
			}

			_state = State.Idle;
			_previousHp = GetPlaneswalker().CurrentHp;

            _state = State.Idle;
            _eventDispatcher.AddListener(ProgressionEvents.EnableExperienceGain, OnEnableExperienceGain);
            _eventDispatcher.AddListener(ProgressionEvents.DisableExperienceGain, OnDisableExperienceGain);
			_eventDispatcher.SetPlaneswalker.AddListener(OnPlaneswalkerSet);

			yield return StartCoroutine(LoadProducts());
        }

        private IEnumerator LoadProducts()
        {
            var request = NetworkPurchaseService.GetPlaneswalkerExperienceProduct();
            yield return StartCoroutine(request);
            // Read after the request coroutine has run to its end.
            _product = request.Current.Payload;
        }

        void OnDestroy()
        {
            _eventDispatcher.RemoveListener(ProgressionEvents.EnableExperienceGain, OnEnableExperienceGain);
            _eventDispatcher.RemoveListener(ProgressionEvents.DisableExperienceGain, OnDisableExperienceGain);
			_eventDispatcher.SetPlaneswalker.RemoveListener(OnPlaneswalkerSet);
		}

		private void OnPlaneswalkerSet(Planeswalker planeswalker)
		{
			_setPlaneswalker = planeswalker;
		}

		private void Update()
        {
            if (_state == State.Initializing) return;

			var planeswalker = GetPlaneswalker();
			if (planeswalker == null) return;

			if (_state == State.GainingExperience)
			{
				var currency = ApplicationContextProxy.UserProfile.Currency.Soft;
				// Gain stops and is committed as soon as the currency is spent.
				if (ApplicationContextProxy.UserProfile.Currency.Soft <= 0)
				{
					OnDisableExperienceGain();
                    return;
				}
				if (planeswalker.Level >= planeswalker.Data.MaxLevel || planeswalker.ExperienceRequired - planeswalker.CurrentExperience <= 0)
				{
					OnDisableExperienceGain();
					return;
				}

                // Example: AdditionalExperienceRequired 500 at a 0.016 s frame gives 8, under the
                // cap of 100. With 50 currency at price 2, up to 25 is affordable, so it stays 8.
                // Rounding down to whole XpReward units of 5 gives 5, costing 10. With an XpReward
                // of 10, the frame gains nothing.
                int dExperienceWanted = Mathf.CeilToInt(planeswalker.AdditionalExperienceRequired * DurationPerLevel * Time.deltaTime);
                dExperienceWanted = Mathf.Min(dExperienceWanted, 100);

                dExperienceWanted = Mathf.Min(currency / _product.SoftCurrencyPrice, dExperienceWanted);
                dExperienceWanted = Mathf.FloorToInt(dExperienceWanted / _product.XpReward) * _product.XpReward;

                var maxLevel = planeswalker.Data.MaxLevel;
                // On the last level before max, the gain is held to exactly what is still needed.
                if (planeswalker.Level == (maxLevel - 1))
                {
                    dExperienceWanted = Mathf.Min(planeswalker.ExperienceRequired - planeswalker.CurrentExperience, dExperienceWanted);
                }
                var dCostWanted = dExperienceWanted * _product.SoftCurrencyPrice;

				// Currency and experience change locally now; the server only sees the totals at
				// commit.
				ApplicationContextProxy.UserProfile.Currency.Soft -= dCostWanted;
                int oldLevel = planeswalker.Level;
				planeswalker.GainExperience(dExperienceWanted);
                _eventDispatcher.TriggerEvent(ProgressionEvents.ExperienceUpdated);
                if (oldLevel != planeswalker.Level)
                {
                    _eventDispatcher.TriggerEvent(ProgressionEvents.LevelUpdated);
                }

				_totalCost += dCostWanted;
				_totalExperience += dExperienceWanted;
			}
			else
			{
				// Outside a gain session this only watches predicted HP and announces changes; the
				// first value compared is the CurrentHp read in Start.
				if (planeswalker.PredictedCurrentHp != _previousHp)
				{
					_previousHp = planeswalker.PredictedCurrentHp;
					_eventDispatcher.TriggerEvent(ProgressionEvents.HealthUpdated);
				}
			}
        }

        /// <summary>
        /// Returns null while the profile's info is not valid; Update checks for that.
        /// </summary>
        public Planeswalker GetPlaneswalker()
        {
            if (!ApplicationContextProxy.UserProfile.ValidInfo)
                return null;

			if (_setPlaneswalker != null)
			{
				return _setPlaneswalker;
			}

			return ApplicationContextProxy.UserProfile.CurrentPlaneswalker;
        }

        /// <summary>
        /// Starts a session only from Idle with the product loaded: disables the result buttons,
        /// starts the loop sound, clears the totals and records the starting level.
        /// </summary>
        public void OnEnableExperienceGain()
        {
            if (_product == null)
            {
                Debug.LogError("[LevelUpController] Product is null");
                return;
            }

            if (_state != State.Idle)
                return;

			if(_resultView != null)
				_resultView.SetButtonsEnabled(false);

			MasterAudio.PlaySound (SfxXpLoop);

            _state = State.GainingExperience;
            _totalExperience = _totalCost = 0;
			LevelBeforeGainingExp = GetPlaneswalker().Level;
		}

        /// <summary>
        /// The loop sound is stopped before any check, so this always silences it even when nothing
        /// is committed.
        /// </summary>
        public void OnDisableExperienceGain()
		{

			MasterAudio.StopAllOfSound (SfxXpLoop);

            if (_product == null)
            {
                Debug.LogError("[LevelUpController] Product is null");
                return;
            }
			if (_state != State.GainingExperience)
				return;

            StartCoroutine(DoCommitExperienceGain());
        }

        /// <summary>
        /// Runs on both pause and resume; outside a gain session it only stops the sound.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            OnDisableExperienceGain();
        }

        /// <summary>
        /// Tier indices are taken before the commit event is fired. The purchase quantity is the
        /// cost in product units; for example, a total cost of 10 at price 2 gives 5. The
        /// UserFinishedView listener is added before the level-up event is raised, then the
        /// transaction is polled once per frame.
        /// </summary>
        private IEnumerator DoCommitExperienceGain()
        {
            var planeswalker = GetPlaneswalker();

			_redTierIndexBeforeLevelUp = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Red);
			_blueTierIndexBeforeLevelUp = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Blue);
			_greenTierIndexBeforeLevelUp = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Green);
			_blackTierIndexBeforeLevelUp = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Black);
			_whiteTierIndexBeforeLevelUp = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.White);

			_eventDispatcher.TriggerEvent(ProgressionEvents.CommitExperienceGain);

            if (_product == null)
            {
                FailWithError("[LevelUpController] Product is null");
                yield break;
            }

            _state = State.WaitingForService;

            var quantity = _totalCost / _product.SoftCurrencyPrice;

			var productTransactionRepo = ApplicationContextProxy.ProductTransactionRepo;
			var transactionId = productTransactionRepo.CreateProductTransaction(_product, quantity, planeswalker.Id);

            _eventDispatcher.AddListener(ProgressionEvents.UserFinishedView, OnUserFinishedView);

            if (planeswalker.Level != LevelBeforeGainingExp)
            {
                ApplicationContextProxy.ApplicationContext.ApplicationDispatcher.TriggerEvent(ApplicationEvents.OnLevelUp);
				MasterAudio.PlaySound(SfxLevelUp);
            }

            while (!productTransactionRepo.IsProductTransactionCompleted(transactionId))
            {
                yield return null;
            }

            var isSuccessful = productTransactionRepo.IsProductTransactionSuccessful(transactionId);
            if (!isSuccessful)
            {
                // Fired before FailWithError so the listener is removed before the rollback.
                _eventDispatcher.TriggerEvent(ProgressionEvents.UserFinishedView);
                var transaction = productTransactionRepo.GetProductTransaction(transactionId);
                Debug.LogError(transaction.ServiceRequestStatus.Error);
                FailWithError("[LevelUpController] Transaction failed : " + transactionId);
                yield break;
            }

            // Tracks each level gained from the top down; going from 5 to 7 tracks 7, then 6.
            for (int i = planeswalker.Level; i > LevelBeforeGainingExp; i--)
            {
                MixpanelManager.Instance.TrackLevelUp(i, planeswalker.CalculateExperienceRequiredToLevel(i), planeswalker.Name, i == ApplicationContextProxy.UserProfile.HighestPlaneswalkerLevel());
            }

            // With no level change, nothing else finishes the view, so this fires UserFinishedView
            // itself to run the tier check and re-enable the buttons. After a level-up it is left
            // to another listener on the dispatcher.
            if (planeswalker.Level == LevelBeforeGainingExp)
            {
                _eventDispatcher.TriggerEvent(ProgressionEvents.UserFinishedView);
            }

            _state = State.Idle;
        }

        /// <summary>
        /// Returns to Idle unless a commit is still pending, unsubscribes, then shows any tier-ups
        /// one after another.
        /// </summary>
        private void OnUserFinishedView()
        {
            // During a commit the state stays WaitingForService; DoCommitExperienceGain or
            // FailWithError sets Idle itself.
            if (_state != State.WaitingForService)
                _state = State.Idle;
            _eventDispatcher.RemoveListener(ProgressionEvents.UserFinishedView, OnUserFinishedView);

            StartCoroutine(CheckTierUp());
        }

		/// <summary>
		/// Colors are checked in a fixed order: red, blue, green, black, white. For each color
		/// whose tier rose, the static TierUpController fields get that color and its tier from
		/// before the level-up, and the next color waits until that view closes. The result buttons
		/// are re-enabled only after the last one.
		/// </summary>
		public IEnumerator CheckTierUp()
		{
			var redTierIndexAfterLevelUp = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Red);
			if(redTierIndexAfterLevelUp > _redTierIndexBeforeLevelUp)
			{
				TierUpController.TierColor = ManaColor.Red;
                TierUpController.TierIndex = _redTierIndexBeforeLevelUp;
				yield return StartCoroutine(DoShowTierUp());
			}

			var blueTierIndexAfterLevelUp = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Blue);
			if(blueTierIndexAfterLevelUp > _blueTierIndexBeforeLevelUp)
			{
				TierUpController.TierColor = ManaColor.Blue;
				TierUpController.TierIndex = _blueTierIndexBeforeLevelUp;
				yield return StartCoroutine(DoShowTierUp());
			}

			var greenTierIndexAFterLevelUp = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Green);
			if(greenTierIndexAFterLevelUp > _greenTierIndexBeforeLevelUp)
			{
				TierUpController.TierColor = ManaColor.Green;
				TierUpController.TierIndex = _greenTierIndexBeforeLevelUp;
				yield return StartCoroutine(DoShowTierUp());
			}

			var blackTierIndexAfterLevelUp = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Black);
			if(blackTierIndexAfterLevelUp > _blackTierIndexBeforeLevelUp)
			{
				TierUpController.TierColor = ManaColor.Black;
				TierUpController.TierIndex = _blackTierIndexBeforeLevelUp;
				yield return StartCoroutine(DoShowTierUp());
			}

			var whiteTierIndexAfterLevelUp = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.White);
			if(whiteTierIndexAfterLevelUp > _whiteTierIndexBeforeLevelUp)
			{
				TierUpController.TierColor = ManaColor.White;
				TierUpController.TierIndex = _whiteTierIndexBeforeLevelUp;
				yield return StartCoroutine(DoShowTierUp());
			}

			if(_resultView != null)
				_resultView.SetButtonsEnabled(true);
		}

		/// <summary>
		/// Raises the app event that opens the tier-up view, then waits each frame until that
		/// view's Exit event clears the flag.
		/// </summary>
		public IEnumerator DoShowTierUp()
		{
            ApplicationContextProxy.ApplicationContext.ApplicationDispatcher.TriggerEvent(ApplicationEvents.OnShowTierUp);
            _isShowingTierUp = true;
            _tierUpEventDispatcher.AddListener(TierUpEvent.Exit, OnTierUpViewClosed);

			while(_isShowingTierUp)
			{
				yield return null;
			}
		}

		/// <summary>
		/// Unsubscribes itself, so each Exit ends exactly one wait.
		/// </summary>
		private void OnTierUpViewClosed()
		{
			_tierUpEventDispatcher.RemoveListener(TierUpEvent.Exit, OnTierUpViewClosed);
			_isShowingTierUp = false;
		}

        /// <summary>
        /// Rolls back the whole session: returns the spent currency, removes the gained experience,
        /// announces both updates so views refresh, clears the totals and goes back to Idle.
        /// </summary>
        private void FailWithError(string message)
        {
            Debug.LogError(message);
            ApplicationContextProxy.UserProfile.Currency.Soft += _totalCost;
            GetPlaneswalker().RemoveExperience(_totalExperience);
            _eventDispatcher.TriggerEvent(ProgressionEvents.ExperienceUpdated);
            _eventDispatcher.TriggerEvent(ProgressionEvents.LevelUpdated);
            _totalCost = 0;
            _totalExperience = 0;
            _state = State.Idle;
        }
    }
}
