/*
 * Runs one step of the booster tutorial. BoosterTutorialStart records the vault-loaded sub-step,
 * opens the booster category named in game configuration, spawns the tutorial popup and locks the
 * main menu under the "Tutorial" key. OnClaimedProduct then releases that lock, records the
 * booster-clicked sub-step and approves the popup. It relies on BoosterTutorialStart having
 * created the popup first.
 */
using UnityEngine;
using UnityEngine.UI;
using Lorrorio.Core;
using Solmevio.UGUI;


using PRIDEREN.Events;
using PRIDEREN.Data;
using PRIDEREN.Service;
using PRIDEREN.View;

namespace PRIDEREN.Controller
{
    public class BoosterTutorial : MonoBehaviour
    {
        [SerializeField]
        BoosterController _boosterController;
        [SerializeField]
        GameObject _tutorialPopupClaimReward;

        /// <summary>
        /// The prefix and step names passed to TrackTutorialSubStep; they can be changed per
        /// instance in the Inspector.
        /// </summary>
        [SerializeField]
        private string _tutorialMenu1Prefix = "MENU_T01";
        [SerializeField]
        private string _tutorialVaultLoaded = "Step_04";
        [SerializeField]
        private string _tutorialBoosterClicked = "Step_05";

        public MainMenuEventDispatcher MainMenuEventDispatcher { get; set; }
        public DeckEditEventDispatcher DeckEditEventDispatcher { get; set; }
        public IUpgradeVaultEventDispatcher EventDispatcher { get; set; }

        MainMenuContext _menuContext;
        UGUITutorialPopupGenericView _openCategoryPopupView;
        UGUITutorialPopupGenericView _shopBoosterPopupView;
        GameObject _goToPlaneswalkerPopup;
        void Start()
        {
            // Looked up once here and stays null if no MainMenuContext is in the scene, a case
            // BoosterTutorialStart checks for.
            _menuContext = FindObjectOfType<MainMenuContext>();
        }

        public void BoosterTutorialStart()
        {
            SingletonBehaviour<MixpanelManager>.Instance.TrackTutorialSubStep(_tutorialMenu1Prefix, _tutorialVaultLoaded);

            IGameConfigurationDatabase gameConfigDb = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
            // The category opened is whatever the game configuration stores under
            // "tutorial_booster_category_id".
            string configBoosterCategoryId = gameConfigDb.GetConfigurationValue<string>("tutorial_booster_category_id");

            _boosterController.OpenCategory(configBoosterCategoryId);

            GameObject popupShopBooster = Instantiate(_tutorialPopupClaimReward, Vector3.zero, Quaternion.identity);
            // Searched in children because the view may sit below the prefab root; when none is
            // found the popup shows without its text being set.
            _shopBoosterPopupView = popupShopBooster.GetComponentInChildren<UGUITutorialPopupGenericView>();
            if (_shopBoosterPopupView != null)
            {
                _shopBoosterPopupView.SetText("Tuto_Menu_ShopBoosters_Text");
            }

            if (_menuContext != null)
            {
                _menuContext.SetMainMenuInteractable(false, "Tutorial");
            }
        }

        public void OnClaimedProduct()
        {
            // First lifts the lock taken under the "Tutorial" key in BoosterTutorialStart, then
            // calls the overload without a key with false.
            _menuContext.SetMainMenuInteractable(true, "Tutorial");
            _menuContext.SetMainMenuInteractable(false);

            SingletonBehaviour<MixpanelManager>.Instance.TrackTutorialSubStep(_tutorialMenu1Prefix, _tutorialBoosterClicked);

            _shopBoosterPopupView.OnApprovalClicked();
        }
    }
}
