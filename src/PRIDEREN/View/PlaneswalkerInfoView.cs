/*
 * Fills a planeswalker detail panel with a header, ability slots, signed mana bonus figures and,
 * for unowned planeswalkers available in the store, a buy button with a price. Setup hides the
 * main menu top bar and remembers whether it was shown, and OnDisable puts it back. The buy button
 * is revealed only after the planeswalker product cache is acquired. Pressing it either opens the
 * hard currency store or raises a purchase event carrying the planeswalker's static id.
 */
using Solmevio.UGUI;
using PRIDEREN.Data;
using PRIDEREN.Model;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PRIDEREN.UI;
using PRIDEREN.Events;

namespace PRIDEREN.View
{
    public class PlaneswalkerInfoView : MonoBehaviour
    {
        [SerializeField]
        private MainMenuEventDispatcher _mainMenuEventDispatcher;

        [SerializeField]
        private Button _closeButton;

        [SerializeField]
        private PlaneswalkerHeaderView _planeswalkerHeader;

        [SerializeField]
        private UGUIPlaneswalkerAbilityView[] _planeswalkerAbilities;

        [Header("Mana Stats"), SerializeField]
        private Text _redModifier;

        [SerializeField]
        private Text _blackModifier;

        [SerializeField]
        private Text _greenModifier;

        [SerializeField]
        private Text _whiteModifier;

        [SerializeField]
        private Text _blueModifier;

        [SerializeField]
        private Text _loyaltyModifier;

        [Header("Purchase"), SerializeField]
        private Button _buyButton;

        [SerializeField]
        private TextMeshProUGUI _currencyPrice;

        [SerializeField]
        private Image _currencyImage;

        private Planeswalker _planeswalker;

        /// <summary>
        /// Visibility of the main menu top bar, captured each time the bar is shown or hidden;
        /// OnDisable uses it to restore the bar.
        /// </summary>
        private bool _topBarWasVisible = false;

        public void Setup(Planeswalker planeswalker)
        {
            _planeswalker = planeswalker;

            ShowTopBar(false);

            _planeswalkerHeader.Setup(planeswalker);

            SetupAbilities(planeswalker);
            SetManaStats(planeswalker);
            
            if(_buyButton != null)
            {
                // The button starts hidden on each Setup and only appears in the cache callback,
                // so a planeswalker that is owned or not in the store never shows it.
                _buyButton.gameObject.SetActive(false);

                // Clearing first keeps repeated Setup calls from stacking several OnBuyPressed
                // handlers.
                _buyButton.onClick.RemoveAllListeners();
                _buyButton.onClick.AddListener(OnBuyPressed);

                bool showPurchase = planeswalker.Owned == false && planeswalker.IsAvailableInStore;
                if(showPurchase)
                {
                    //when we fetch planeswalker products: show buy button
                    ApplicationContextProxy.ApplicationContext.DataCache.AcquireCache(DataCache.Cache.PlaneswalkerProducts, () =>
                    {
                        // The product is read inside the callback, after the product cache is
                        // available.
                        var product = planeswalker.GetProduct();
                        SetPrice(product.SoftCurrencyPrice, product.HardCurrencyPrice, product.EliteCurrencyPrice);

                        _buyButton.gameObject.SetActive(true);
                    });
                }
            }

            _closeButton.gameObject.SetActive(true);
        }

        private void OnDisable()
        {
            ShowTopBar(_topBarWasVisible);
        }

        private void SetManaStats(Planeswalker planeswalker)
        {
            SetMana(_redModifier, planeswalker.MatchBonusPool.Red);
            SetMana(_blackModifier, planeswalker.MatchBonusPool.Black);
            SetMana(_greenModifier, planeswalker.MatchBonusPool.Green);
            SetMana(_whiteModifier, planeswalker.MatchBonusPool.White);
            SetMana(_blueModifier, planeswalker.MatchBonusPool.Blue);
            SetMana(_loyaltyModifier, planeswalker.MatchBonusPool.Loyalty);
        }

        private void SetMana(Text mana, int count)
        {
            // For example, 2 shows as +2, -3 shows as -3 through ToString, and 0 leaves the label
            // empty.
            if(count > 0)
            {
                mana.text = "+" + count;
            }else if(count < 0)
            {
                mana.text = count.ToString();
            }else
            {
                mana.text = string.Empty;
            }
        }

        private void SetupAbilities(Planeswalker planeswalker)
        {
            var abilityList = planeswalker.GetCurrentAbilites();
            var firstAbilityData = Utilities.GameUtility.GetFirstRankAbilityData(planeswalker);

            for (int i = 0; i < _planeswalkerAbilities.Length; ++i)
            {
                // Slots within the current ability count show the first entry of that ability; the
                // remaining slots take first-rank data for the same index, with the last flag set
                // to true.
                if(i < abilityList.Count)
                {
                    _planeswalkerAbilities[i].Setup(planeswalker, abilityList[i][0], false);
                }else
                {
                    _planeswalkerAbilities[i].Setup(planeswalker, firstAbilityData[i], true);
                }
            }
        }

        public void OnClose()
        {
            gameObject.SetActive(false);
        }

        private void ShowTopBar(bool visible)
        {
            // Without a MainMenuContext in the scene nothing changes, including the remembered
            // visibility.
            MainMenuContext context = FindObjectOfType<MainMenuContext>();
            if(context != null)
            {
                _topBarWasVisible = context.TopBarVisible;
                if (visible)
                {
                    context.ShowTopBarWithTween();
                }
                else
                {
                    context.HideTopBarWithTween();
                }
            }
        }

        private void OnBuyPressed()
        {
            var product = _planeswalker.GetProduct();
            // For example, a hard price of 50 against a balance of 30 sends the user to the hard
            // currency store; a zero hard price skips the balance check.
            if (product.HardCurrencyPrice > 0 
                && ApplicationContextProxy.UserProfile.Currency.Hard < product.HardCurrencyPrice)
            {
                _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.HardCurrencyStore);
            }else
            {
                // The named input lock is taken only if it is not already held, and the parameter
                // must be set before the event is triggered.
                if (!UGUIUtility.IsInputLocked("Buy Planeswalker"))
                {
                    UGUIUtility.InputLock("Buy Planeswalker");
                }

                _mainMenuEventDispatcher.Parameter = _planeswalker.StaticId;
                _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.UpgradeVaultPlaneswalker);
            }
        }

        public void SetPrice(int softCurrency, int hardCurrency, int eliteCurrency)
        {
            // Only one price is shown, chosen in the order elite, soft, then hard; with elite 0,
            // soft 0 and hard 100, the hard icon and 100 appear.
            if (eliteCurrency > 0)
            {
                _currencyImage.sprite = IconFactory.Instance.GetCurrencyIcon(CurrencyType.Elite);
                _currencyPrice.text = string.Format("{0}", eliteCurrency);
            }

            else if (softCurrency > 0)
            {
                _currencyImage.sprite = IconFactory.Instance.GetCurrencyIcon(CurrencyType.Soft);
                _currencyPrice.text = string.Format("{0}", softCurrency);
            }
            else
            {
                _currencyImage.sprite = IconFactory.Instance.GetCurrencyIcon(CurrencyType.Hard);
                _currencyPrice.text = string.Format("{0}", hardCurrency);
            }
        }
    }
}
