/*
 * Shows an information panel for one product category. Show places a fresh category view as the
 * header with its info button hidden. It then fills the paging view with one card for each weight
 * entry of the first booster slot of the first product, in ascending weight order. When the
 * deck-building dispatcher asks for a card's details, the fullscreen viewer opens over the same
 * list, focused on that card. Start hides the panel until Show is called.
 */
using Lorrorio;
using Lorrorio.Core.Extensions;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PRIDEREN.View
{
    public class UGUIBoosterInformationView : MonoBehaviour 
    {
        [SerializeField]
        private DeckBuildingEventDispatcher _eventDispatcher = null;

        [SerializeField]
        private GameObject _categoryPrefab = null;

        [SerializeField]
        private Transform _root = null;

        [SerializeField]
        private Transform _categoryRoot = null;

        [SerializeField]
        private UGUICardPagingView _cardPagingView = null;

        [SerializeField]
        private UGUIFullscreenInventoryView _fullscreenView = null;

        [SerializeField]
        private UnityEngine.UI.Button _backButton = null;

        /// <summary>
        /// Cards currently listed; Show replaces the list, and OnShowDetails builds the fullscreen
        /// card list from it.
        /// </summary>
        private List<CollectionCard> _shownCards = new List<CollectionCard>();

        private void Start()
        {
            _eventDispatcher.OnShowDetailEvent.AddListener(OnShowDetails);
            _backButton.onClick.AddListener(Hide);

            _cardPagingView.HideInformation();
            Hide();
        }

        private void OnDestroy()
        {
            _backButton.onClick.RemoveListener(Hide);
            _eventDispatcher.OnShowDetailEvent.RemoveListener(OnShowDetails);
        }

        public void Hide()
        {
            _root.gameObject.SetActive(false);
        }

        public void Show(ProductCategory category)
        {
            _root.gameObject.SetActive(true);
            _shownCards = new List<CollectionCard>();

            // The previous header view is removed so only one category header exists at a time.
            _categoryRoot.DestroyAllChildrenImmediate();

            GameObject newBoosterCategory = Instantiate(_categoryPrefab);
            newBoosterCategory.transform.SetParent(_categoryRoot, false);
            (newBoosterCategory.transform as RectTransform).sizeDelta = Vector3.one;
            UGUIBoosterCategoryView boosterCategory = newBoosterCategory.GetComponent<UGUIBoosterCategoryView>();
            boosterCategory.LoadContent(category);
            // The info button is hidden because this panel is itself the category information.
            boosterCategory.HideInfo();

            Product product = category.GetProducts().FirstOrDefault();
            BoosterProduct boosterProduct = product?.GetBoosterProducts().FirstOrDefault();
            // A category without products or booster slots shows an empty card list.
            if (boosterProduct == null)
            {
                _cardPagingView.Show(_shownCards, true);
                return;
            }

            // Ascending order, so the lowest-weight cards come first.
            var weights = boosterProduct.GetCardWeights().OrderBy(b => b.Weight).ToList();
            ICardDatabase cardDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>();

            for (int i = 0; i < weights.Count; ++i)
            {
                Entity entity = cardDatabase.GetCard(weights[i].CardId);
                // Each card gets a default CardInfo, since only the card's identity is displayed.
                CardInfo cardInfo = new CardInfo();
                CollectionCard card = new CollectionCard(entity, cardInfo);
                _shownCards.Add(card);
            }

            _cardPagingView.Show(_shownCards, true);
        }

        private void OnShowDetails(CollectionCard card)
        {
            CardFullscreenParameters parameters = new CardFullscreenParameters();
            parameters.CardIDs = _shownCards.Select(c => c.Entity.Id).ToList();
            // FindIndex returns -1 when the card is not listed; with duplicate ids the first match
            // is focused.
            parameters.FocusedIndex = _shownCards.FindIndex((CollectionCard c) =>
            {
                return c.Entity.Id == card.Entity.Id;
            });

            // The parameter object is set before the event fires so the fullscreen handler can
            // read it.
            ApplicationContextProxy.ApplicationEventDispatcher.ParameterObject = parameters;
            ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(ApplicationEvents.ShowCardFullscreen);
        }
    }
}
