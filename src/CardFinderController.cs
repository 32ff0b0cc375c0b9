/*
 * Finds where one card can be obtained and lists each source as a tappable item. Setup resolves
 * the card and the static databases, then starts the FindCard coroutine. That coroutine runs four
 * searches in a fixed order: booster categories, live events, special offers and story encounters.
 * It then reads a configured display priority and instantiates one prefab item per found source
 * under the view's content root. Every item shows the same exclusive tag, and its Go button raises
 * a main-menu event that navigates to that source.
 */
using Lorrorio.Localization;
using PRIDEREN;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CardFinderController : MonoBehaviour {
    [SerializeField]
    private GenericStateEventDispatcher _genericEventDispatcher;
    [SerializeField]
    private MainMenuEventDispatcher _mainMenuEventDispatcher;
    [SerializeField]
    private CardFinderView _view;
    [SerializeField]
    private GameObject _cardFinderItemPrefab;

    private string _cardId;
    private CollectionCard _card;
    /// <summary>
    /// True when the card's data carries a non-empty InventoryFullscreenString; every displayed
    /// item shows its ExclusiveTag accordingly.
    /// </summary>
    private bool _exclusive;
    private List<ProductCategory> _foundCategories;
    /// <summary>
    /// Holds every product that can grant the card, including products in categories that are not
    /// accessible; DoRewardsContainCard reads it to resolve ClaimableReward rewards.
    /// </summary>
    private List<Product> _foundBoosterProducts;
    private List<Product> _foundSpecialOffers;
    private List<GameEvent> _foundEvents;
    private List<Encounter> _foundStoryEncounters;

    private IBoxDatabase _boxDatabase;
    private IBoosterDatabase _boosterDatabase;
    private ICategoryDatabase _categoryDatabase;
    private IGameEventDatabase _gameEventsDatabase;
    private IEncounterDatabase _encounterDatabase;
    /// <summary>
    /// Number of items instantiated by the Display methods; reset before display and used to toggle
    /// the empty view.
    /// </summary>
    private int displayedSources;

    /// <summary>
    /// Mirrors the screen's focus onto the view so it can react only while active.
    /// </summary>
    public void OnFocusChanged(Boolean focused) {
        _view.IsViewActive = focused;
    }

    /// <summary>
    /// Expects the id to resolve to a card in the user's collection, since _card.Data is read right
    /// away.
    /// </summary>
    public void Setup(string cardId) {
        _cardId = cardId;
        _card = ApplicationContextProxy.UserProfile.Collection.GetCardByStaticId(_cardId);
        _exclusive = !String.IsNullOrEmpty(_card.Data.InventoryFullscreenString);
        _categoryDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<ICategoryDatabase>();
        _boxDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IBoxDatabase>();
        _boosterDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IBoosterDatabase>();
        _gameEventsDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameEventDatabase>();
        _encounterDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IEncounterDatabase>();
        // The search is asynchronous, so the list fills in after FindCard completes, not when
        // Setup returns.
        StartCoroutine(FindCard());
    }

    private IEnumerator FindCard() {
        // Boosters must be gathered first because the event and story searches match
        // ClaimableReward rewards against _foundBoosterProducts. The offers search waits on
        // network enumerators.
        yield return StartCoroutine(GetBoosters());  
        GetEvents();
        yield return StartCoroutine(GetSpecialOffers());
        GetStoryRewards();
        IGameConfigurationDatabase configDb = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
        Entity priorityEntity = configDb.GetConfiguration("card_finder_priority");
        List<CardFinderSourceType> sourcePriority;
        // If the entity exists but lacks EnumListData of type CardFinderSourceType, the list stays
        // empty, nothing is displayed, and the empty view appears.
        if (priorityEntity != null) {
            sourcePriority = new List<CardFinderSourceType>();
            EnumListData enumData = priorityEntity.GetComponent<EnumListData>();
            if (enumData != null && enumData.EnumType == EnumType.CardFinderSourceType) {
                for (int i = 0; i < enumData.Values.Count; ++i) {
                    sourcePriority.Add((CardFinderSourceType)enumData.Values[i]);
                }
            }
        } else {
            // Default order when no configuration entry exists.
            sourcePriority = new List<CardFinderSourceType>() { CardFinderSourceType.Booster, CardFinderSourceType.Event, CardFinderSourceType.Promo, CardFinderSourceType.Story };
        }

        displayedSources = 0;
        // Each entry displays its whole source group. A repeated entry instantiates that group
        // again, and values outside the four cases are ignored.
        for (int i = 0; i < sourcePriority.Count; ++i) {
            switch (sourcePriority[i]) {
                case CardFinderSourceType.Booster:
                    DisplayBoosters();
                    break;
                case CardFinderSourceType.Event:
                    DisplayEvents();
                    break;
                case CardFinderSourceType.Promo:
                    DisplayPromos();
                    break;
                case CardFinderSourceType.Story:
                    DisplayStory();
                    break;
            }
        }

        // Shows the empty view only when no item at all was instantiated.
        _view.EmptyView.SetActive(displayedSources == 0);
    }

    /// <summary>
    /// Wraps each category entity and waits one frame at a time until that category's products are
    /// loaded, checking categories one after another. A matching product is always recorded. Its
    /// category is listed only if it is accessible. For example, an inaccessible category with one
    /// matching product adds that product but not the category.
    /// </summary>
    private IEnumerator GetBoosters() {
        List<Entity> categories = _categoryDatabase.GetCategories();
        List<ProductCategory> productCategories = new List<ProductCategory>();
        _foundCategories = new List<ProductCategory>();
        _foundBoosterProducts = new List<Product>();

        foreach (Entity categoryEntity in categories) {
            productCategories.Add(new ProductCategory(categoryEntity));
        }

        foreach (ProductCategory productCategory in productCategories) {
            while (!productCategory.ProductsLoaded) {
                yield return null;
            }
            // A category reaches _foundCategories only if one of these products matched, so
            // DisplayBoosters can take index 0 safely.
            List<Product> categoryProducts = productCategory.GetProducts();
            bool foundCategory = false;
            for (int i = 0; i < categoryProducts.Count; ++i) {
                if (categoryProducts[i].CanGrantCard(this._cardId)) {
                    _foundBoosterProducts.Add(categoryProducts[i]);
                    if (productCategory.IsAccessible()) {
                        foundCategory = true;
                    }
                }
            }

            if (foundCategory) {
                _foundCategories.Add(productCategory);
            }
        }        
    }

    /// <summary>
    /// Considers only events that are ongoing or joinable. It gathers the player and guild
    /// objective lists and stops at the first objective whose reward contains the card, so each
    /// event is added at most once.
    /// </summary>
    private void GetEvents() {
        List<GameEvent> allEvents = ApplicationContextProxy.UserProfile.AllEvents;
        _foundEvents = new List<GameEvent>();
        for (int i = 0; i < allEvents.Count; ++i) {
            bool found = false;
            if (allEvents[i].IsOnGoing() || allEvents[i].IsJoinable()) {
                List<EncounterObjective> objectives = new List<EncounterObjective>();
                objectives.AddRange(allEvents[i].GetProgressionObjectives(true));
                objectives.AddRange(allEvents[i].GetCompetitionObjectives(true));
                objectives.AddRange(allEvents[i].GetGuildProgressionObjectives(false));
                objectives.AddRange(allEvents[i].GetGuildCompetitionObjectives(false));
                for (int j = 0; j < objectives.Count && !found; ++j) {
                    EncounterObjective objective = objectives[j];
                    RewardsData rewards = null;
                    // A completed objective with a repeatable reward is judged by what it pays
                    // now. In every other case, including a completed one without a repeatable
                    // reward, the base reward is used.
                    if (objective.Completed && objective.RepeatableRewardRef != null) {
                        rewards = _gameEventsDatabase.GetGameEventReward(objective.RepeatableRewardRef);
                    } else {
                        rewards = _gameEventsDatabase.GetGameEventReward(objective.RewardRef);
                    }
                    if (rewards != null && DoRewardsContainCard(rewards)) {
                        found = true;
                    }
                }
            }

            if (found) {
                _foundEvents.Add(allEvents[i]);
            }
        }
    }

    /// <summary>
    /// Checks the starter pack only while the player has not bought it, then checks the promotions.
    /// Each network call is an enumerator stepped by hand, yielding one frame per step, and its
    /// result is read from Current.Payload once MoveNext returns false.
    /// </summary>
    private IEnumerator GetSpecialOffers() {
        _foundSpecialOffers = new List<Product>();
        if (!ApplicationContextProxy.UserProfile.PurchasedStarterPack()) {
            var service = NetworkPurchaseService.GetStarterPackProduct();
            while (service.MoveNext()) {
                yield return null;
            }

            Product starterPack = service.Current.Payload;
            if (starterPack.CanGrantCard(this._cardId)) {
                _foundSpecialOffers.Add(starterPack);
            }
        }

        var promoService = NetworkPurchaseService.GetPromotionProducts();
        while (promoService.MoveNext()) {
            yield return null;
        }

        IEnumerable<Product> promotions = promoService.Current.Payload;
        foreach (Product product in promotions) {
            // A promotion qualifies only if the player may purchase it and it can grant the card.
            if (ApplicationContextProxy.UserProfile.IsAuthorizedToPurchase(product.Id) && product.CanGrantCard(this._cardId)) {
                _foundSpecialOffers.Add(product);
            }
        }
    }

    /// <summary>
    /// Walks every non-null plane and each of its encounters. An encounter is listed once when any
    /// of its objectives rewards the card, and the scan of its objectives stops at the first match.
    /// </summary>
    private void GetStoryRewards () {
        _foundStoryEncounters = new List<Encounter>();
        List<Plane> planes = ApplicationContextProxy.UserProfile.Progression.GetPlanes();
        for (int i = 0; i < planes.Count; ++i) {
            Plane plane = planes[i];
            if (plane != null) {
                List<Encounter> encounters = plane.GetEncounters();
                for (int j = 0; j < encounters.Count; ++j) {
                    Encounter encounter = encounters[j];
                    bool found = false;
                    List<EncounterObjective> objectives = encounter.GetObjectives();
                    for (int k = 0; k < objectives.Count && !found; ++k) {
                        EncounterObjective objective = objectives[k];
                        RewardsData rewards = null;
                        // Completed objectives are checked against their repeatable reward and
                        // open ones against the base reward.
                        if (objective.Completed) {
                            rewards = _encounterDatabase.GetEncounterReward(objective.RepeatableRewardRef);
                        } else {
                            rewards = _encounterDatabase.GetEncounterReward(objective.RewardRef);
                        }
                        if (rewards != null && DoRewardsContainCard(rewards)) {
                            found = true;
                        }
                    }

                    if (found) {
                        _foundStoryEncounters.Add(encounter);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true at the first reward that yields the card and false for an empty list.
    /// UniqueCard compares the product id with the card id. ClaimableReward matches when its
    /// product is one of the booster products found earlier. BoxProduct builds the box from the box
    /// database and checks its probable cards. Other reward types never match.
    /// </summary>
    private bool DoRewardsContainCard(RewardsData rewards) {
        for (int i = 0; i < rewards.Rewards.Count; ++i) {
            RewardData reward = rewards.Rewards[i];
            switch (reward.RewardType) {
                case RewardType.UniqueCard:
                    if (reward.ProductId == _cardId) {
                        return true;
                    }

                    break;
                case RewardType.ClaimableReward:
                    if (_foundBoosterProducts.Find(p => p.Id == reward.ProductId) != null) {
                        return true;
                    }

                    break;
                case RewardType.BoxProduct:
                    Entity boxEntity = _boxDatabase.GetBox(reward.ProductId);
                    if (boxEntity != null) {
                        BoxProduct boxProduct = new BoxProduct(_boosterDatabase, boxEntity);
                        if (boxProduct.GetProbableCards().Contains(_cardId)) {
                            return true;
                        }
                    }

                    break;
            }
        }

        return false;
    }

    /// <summary>
    /// Adds one item per accessible category, styled from the category's first product. The
    /// background uses BoosterBackground from the ingredients path when set, otherwise
    /// ProductBanner from the background path. The top and middle icons appear only when named, and
    /// the middle one is tinted by the vault type's booster color.
    /// </summary>
    private void DisplayBoosters () {
        for (int i = 0; i < _foundCategories.Count; ++i) {
            ProductCategory category = _foundCategories[i];
            GameObject goItem = Instantiate(_cardFinderItemPrefab);
            goItem.transform.SetParent(_view.ContentRoot.transform, false);
            CardFinderItemView itemView = goItem.GetComponent<CardFinderItemView>();
            itemView.Title.text = category.GetLocalizedName();
            itemView.ExclusiveTag.SetActive(_exclusive);
            itemView.Icon.gameObject.SetActive(false);
            Product product = category.GetProducts()[0];
            Color boosterColor = IconFactory.Instance.GetBoosterColor(product.VaultType);

            string bg = product.BoosterBackground;
            itemView.BoosterBackground.gameObject.SetActive(true);
            if (!String.IsNullOrEmpty(bg)) {
                ArtManager.RequestRawImageSprite(bg, itemView.BoosterBackground, Constants.kBoosterIngredientsSubPath + bg);
            } else {
                string boosterBackground = product.ProductBanner;
                ArtManager.RequestRawImageSprite(boosterBackground, itemView.BoosterBackground, Constants.kBackgroundSubPath + boosterBackground);
            }

            string bt = product.IconTop;
            if (!String.IsNullOrEmpty(bt)) {
                itemView.BoosterIconTop.gameObject.SetActive(true);
                ArtManager.RequestRawImageSprite(bt, itemView.BoosterIconTop, Constants.kBoosterIngredientsSubPath + bt);
            } else {
                itemView.BoosterIconTop.gameObject.SetActive(false);
            }

            string bm = product.IconMiddle;
            if (!String.IsNullOrEmpty(bm)) {
                itemView.BoosterIconMiddle.gameObject.SetActive(true);
                ArtManager.RequestRawImageSprite(bm, itemView.BoosterIconMiddle, Constants.kBoosterIngredientsSubPath + bm, boosterColor);
            } else {
                itemView.BoosterIconMiddle.gameObject.SetActive(false);
            }

            // The lambda captures the loop-local category, so each button opens its own category.
            itemView.GoButton.onClick.AddListener(() => GoToBooster(category.Id));
            ++displayedSources;
        }
    }

    /// <summary>
    /// One item per qualifying offer, with a generic promo icon and no booster background.
    /// </summary>
    private void DisplayPromos() {
        for (int i = 0; i < _foundSpecialOffers.Count; ++i) {
            Product offer = _foundSpecialOffers[i];
            GameObject goItem = Instantiate(_cardFinderItemPrefab);
            goItem.transform.SetParent(_view.ContentRoot.transform, false);
            CardFinderItemView itemView = goItem.GetComponent<CardFinderItemView>();
            itemView.Title.text = Localization.GetString(offer.Name);
            itemView.ExclusiveTag.SetActive(_exclusive);
            itemView.Icon.gameObject.SetActive(true);
            itemView.Icon.sprite = IconFactory.Instance.CardFinderPromo;
            itemView.BoosterBackground.gameObject.SetActive(false);
            itemView.GoButton.onClick.AddListener(() => GoToSpecialOffer(offer.Id));
            ++displayedSources;
        }
    }

    /// <summary>
    /// One item per event found, with the generic event icon.
    /// </summary>
    private void DisplayEvents() {
        for (int i = 0; i < _foundEvents.Count; ++i) {
            GameEvent gameEvent = _foundEvents[i];
            GameObject goItem = Instantiate(_cardFinderItemPrefab);
            goItem.transform.SetParent(_view.ContentRoot.transform, false);
            CardFinderItemView itemView = goItem.GetComponent<CardFinderItemView>();
            itemView.Title.text = Localization.GetString(gameEvent.Name);
            itemView.ExclusiveTag.SetActive(_exclusive);
            itemView.Icon.gameObject.SetActive(true);
            itemView.Icon.sprite = IconFactory.Instance.CardFinderEvent;
            itemView.BoosterBackground.gameObject.SetActive(false);
            itemView.GoButton.onClick.AddListener(() => GoToEvent(gameEvent.Id));
            ++displayedSources;
        }
    }

    /// <summary>
    /// One item per story encounter found. Its button receives the whole encounter so navigation
    /// can read its plane.
    /// </summary>
    private void DisplayStory () {
        for (int i = 0; i < _foundStoryEncounters.Count; ++i) {
            Encounter encounter = _foundStoryEncounters[i];
            GameObject goItem = Instantiate(_cardFinderItemPrefab);
            goItem.transform.SetParent(_view.ContentRoot.transform, false);
            CardFinderItemView itemView = goItem.GetComponent<CardFinderItemView>();
            itemView.Title.text = Localization.GetString(encounter.Data.Name);
            itemView.ExclusiveTag.SetActive(_exclusive);
            itemView.Icon.gameObject.SetActive(true);
            itemView.Icon.sprite = IconFactory.Instance.CardFinderStory;
            itemView.BoosterBackground.gameObject.SetActive(false);
            itemView.GoButton.onClick.AddListener(() => GoToStory(encounter));
            ++displayedSources;
        }
    }

    /// <summary>
    /// Closes this screen through the generic state dispatcher.
    /// </summary>
    public void OnClose() {
        _genericEventDispatcher.TriggerEvent(GenericStateEvents.Close);
    }

    private void GoToBooster(string categoryID) {
        // The category id travels in the dispatcher's Parameter, which is set before the event is
        // raised.
        _mainMenuEventDispatcher.Parameter = categoryID;
        _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.UpgradeVault);
    }

    private void GoToEvent(string eventID) {
        // The selected event is handed over through the scene's MainMenuContext rather than the
        // dispatcher parameter.
        MainMenuContext context = GameObject.FindObjectOfType<MainMenuContext>();
        context.SelectedEventId = eventID;
        _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.Events);
    }

    private void GoToSpecialOffer(string offerID) {
        _mainMenuEventDispatcher.Parameter = offerID;
        _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.UpgradeVaultPromo);
    }

    /// <summary>
    /// Selects the encounter's plane series, and the plane itself only when it is unlocked;
    /// otherwise an empty plane id is set.
    /// </summary>
    private void GoToStory (Encounter encounter) {
        IAccountService accountService = ApplicationContextProxy.ServiceLocator.Get<IAccountService>();
        accountService.SetCurrentSeries((int)encounter.Plane.PlaneSeries);
        accountService.SetCurrentPlane(encounter.Plane.Unlocked ? encounter.Plane.Id : String.Empty);
        _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.StoryMode);
    }

    private void GoToSocial() {
        _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.Social);
    }
}
