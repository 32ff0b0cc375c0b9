/*
 * Builds the player's title picker once the planeswalker product cache is ready, spawning one
 * pooled TitleView per title customization item and highlighting the title saved in the profile.
 * Clicking an unlocked title highlights it and shows the select button. Clicking a locked or
 * already highlighted title opens its card fullscreen or its planeswalker info instead. Confirming
 * saves the choice to the player's custom data through a queued backend request and restores the
 * local values if that request fails. On success it tracks the choice, despawns the list and
 * raises the close event.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using Lorrorio.Localization;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.PresentationHelpers;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class SelectTitleView : MonoBehaviour
    {
        #region Serialized
        [Header("Title")]
        [SerializeField]
        private TitleView m_pTitleViewPrefab;
        [SerializeField]
        private SpawnPool m_pTitleSpawnPool;

        [Header("UI")]
        [SerializeField]
        private RectTransform m_pContentRoot;
        [SerializeField]
        private Button m_pSelectTitleButton;
        [SerializeField]
        private TextMeshProUGUI m_pFiltersLabel;
        [SerializeField]
        private GameObject m_pNoFilterMatch;
        [SerializeField]
        private PlaneswalkerInfoView m_pPlaneswalkerInfoView;

        [Header("Dispatchers")]
        [SerializeField]
        private SelectYourTitleEventDispatcher m_pSelectYourTitleEventDispatcher;
        #endregion

        #region Cache
        /// <summary>
        /// The view currently highlighted, or null when none is. HighlightTitle sets it and
        /// HideTitles clears it, and SelectTitleCoroutine reads its CustomizationItem.
        /// </summary>
        private TitleView m_pSelectedTitleView;
        private ICardDatabase m_pCardDB;
        private IPlaneswalkerDatabase m_pPlaneswalkerDB;
        /// <summary>
        /// Card ids of the spawned titles whose card is not a planeswalker, in spawn order.
        /// OpenSelectedTitle passes this list to the fullscreen card viewer as its carousel.
        /// </summary>
        private List<string> m_lTitleCardIds = new List<string>();
        /// <summary>
        /// Id of the title to highlight. Start fills it from the profile and HighlightTitle
        /// overwrites it on every new highlight.
        /// </summary>
        private string m_sSelectedTitleId = string.Empty;
        #endregion

        protected virtual void Start()
        {
            m_pCardDB = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>();
            m_pPlaneswalkerDB = ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>();
            UserProfile pUserProfile = ApplicationContextProxy.ApplicationContext.UserProfile;
            PlayerCustomData pCustomData = pUserProfile.GetCustomData();

            m_sSelectedTitleId = pCustomData.Title;
            // A null or empty saved title falls back to the configured default title id, so a
            // fresh profile still gets a highlighted entry.
            if (string.IsNullOrEmpty(m_sSelectedTitleId))
            {
                m_sSelectedTitleId = GameUtility.GetConfigurationValueString("player_profile_customization_default_title_id");
            }
            // OpenView is handed over as the callback, so the titles are built only when the
            // planeswalker products cache has been acquired.
            ApplicationContextProxy.ApplicationContext.DataCache.AcquireCache(DataCache.Cache.PlaneswalkerProducts, OpenView);            
        }

        public void OpenView()
        {
            ShowTitles();
        }

        public void CloseView()
        {
            HideTitles();
            m_pSelectYourTitleEventDispatcher.TriggerEvent(SelectYourTitleEvents.Close);
        }

        public void ShowTitles()
        {
            // Despawns everything first, so calling this again rebuilds the list instead of adding
            // a second copy.
            m_pTitleSpawnPool.DespawnAll();
            CustomizationItems pItems = ApplicationContextProxy.ApplicationContext.UserProfile.CustomizationItems;
            List<CustomizationItem> lItems = pItems.GetItems(ProfileCustomizationItemType.Title);
            int iNumberOfTitles = 0;
            foreach (CustomizationItem pCustomizationItem in lItems)
            {
                Transform pTitleTransform = m_pTitleSpawnPool.Spawn(m_pTitleViewPrefab.transform);
                // Passing false keeps the prefab's local layout under the content root instead of
                // its world position.
                pTitleTransform.SetParent(m_pContentRoot, false);
                pTitleTransform.localScale = Vector3.one;
                TitleView pTitleView = pTitleTransform.GetComponent<TitleView>();
                TitleView.RequestTextForTitleView(pTitleView, pCustomizationItem);
                bool bUnlocked = pCustomizationItem.IsUnlocked();
                pTitleView.SetLockState(!bUnlocked);
                bool bIsVip = pCustomizationItem.IsVIP();
                pTitleView.SetVIPState(bIsVip, !bUnlocked);
                // Every click on a title view goes through HighlightTitle with that view.
                pTitleView.onOpenTitle.AddListener(p => { HighlightTitle(p); });
                Entity pCard = pCustomizationItem.GetCard(m_pCardDB);
                if (pCard != null)
                {
                    CardData pCardData = pCard.GetComponent<CardData>();
                    // Only non-planeswalker cards are added to the list, so OpenSelectedTitle
                    // finds an index only for those cards.
                    if (pCardData != null && !pCardData.Types.Contains(CardType.Planeswalker))
                    {
                        m_lTitleCardIds.Add(pCard.Id);
                    }
                }
                // Only an unlocked view whose entity id equals the stored id starts highlighted. A
                // saved title that is now locked stays unhighlighted.
                if (!pTitleView.Locked && !string.IsNullOrEmpty(m_sSelectedTitleId))
                {
                    string sTitleId = pCustomizationItem.GetEntityId();
                    if (m_sSelectedTitleId.Equals(sTitleId))
                    {
                        HighlightTitle(pTitleView);
                    }
                }

                iNumberOfTitles++;
            }
            
            // The number of spawned title views fills the localized filters label.
            m_pFiltersLabel.text = string.Format(Localization.GetString("General_Filters"), iNumberOfTitles);
            if (iNumberOfTitles > 0)
            {
                m_pNoFilterMatch.SetActive(false);
            }
            else
            {
                m_pNoFilterMatch.SetActive(true);
            }
        }

        public void HideTitles()
        {            
            // Walks from the end because each Despawn takes the instance out of _spawned, and a
            // forward index would skip entries.
            for (int i = m_pTitleSpawnPool._spawned.Count - 1; i >= 0; i--)
            {
                var comp = m_pTitleSpawnPool._spawned[i];
                m_pTitleSpawnPool.Despawn(comp);
            }
            m_lTitleCardIds.Clear();
            if (m_pSelectedTitleView != null)
            {
                m_pSelectedTitleView.SetHighlightActive(false);
            }
            m_pSelectedTitleView = null;
            m_pSelectTitleButton.gameObject.SetActive(false);
            // The listener is removed along with hiding the button, so the next highlight can add
            // it again without stacking a second SelectTitle call.
            m_pSelectTitleButton.onClick.RemoveListener(SelectTitle);
        }

        private void HighlightTitle(TitleView pSelectedTitleView)
        {

            // A second click on the highlighted title, or any click on a locked one, opens its
            // details instead of changing the selection.
            if (pSelectedTitleView.Locked || pSelectedTitleView.IsHighlighted())
            {
                OpenSelectedTitle(pSelectedTitleView);
                return;                
            }

            // The old highlight is turned off and its button listener removed before the new one
            // is added. Otherwise one button press would run SelectTitle once for each earlier
            // highlight.
            if (m_pSelectedTitleView != null)
            {
                m_pSelectedTitleView.SetHighlightActive(false);
                m_pSelectTitleButton.gameObject.SetActive(false);
                m_pSelectTitleButton.onClick.RemoveListener(SelectTitle);       
            }
            m_pSelectedTitleView = pSelectedTitleView;
            m_sSelectedTitleId = pSelectedTitleView.CustomizationItem.GetEntityId();
            if (m_pSelectedTitleView != null)
            {
                m_pSelectedTitleView.SetHighlightActive(true);
                m_pSelectTitleButton.gameObject.SetActive(true);
                m_pSelectTitleButton.onClick.AddListener(SelectTitle);
            }          
        }
        private void SelectTitle()
        {
            StartCoroutine(SelectTitleCoroutine());
        }

        /// <summary>
        /// Requires m_pSelectedTitleView, which only HighlightTitle sets. The coroutine records the
        /// previous title, stores the new title id and waits for the queued backend request. Once
        /// it succeeded, it tracks the choice and closes the screen.
        /// </summary>
        private IEnumerator SelectTitleCoroutine()
        {                        
            string sNewTitle = string.Empty;
            UserProfile pUserProfile = ApplicationContextProxy.ApplicationContext.UserProfile;
            PlayerCustomData pCustomData = pUserProfile.GetCustomData();                                  
            if (pCustomData != null)
            {
                string sOldTitle = pCustomData.Title;
                string sOldPreviousTitle = pCustomData.PreviousTitle;
                // A null title is replaced by the default title's id before the previous-title
                // state is worked out.
                if (pCustomData.Title == null)
                {
                    ProfileCustomizationItemData pDefaultTitleCutomizationItem = PlayerProfileController.GetCustomizationItem(null, GameUtility.GetConfigurationValueString("player_profile_customization_default_title_id"));
                    pCustomData.Title = pDefaultTitleCutomizationItem.Id;                    
                }                                                      
                // Computes the new PreviousTitle from the chosen item and the current title pair.
                // The result is stored before Title is overwritten.
                sNewTitle = GameUtility.GetNewPreviousItemState(m_pSelectedTitleView.CustomizationItem, pCustomData.PreviousTitle, pCustomData.Title, sNewTitle);
                pCustomData.PreviousTitle = sNewTitle;
                string sProfileCustomizationItemId = m_pSelectedTitleView.CustomizationItem.GetEntityId();                                   
                pCustomData.Title = sProfileCustomizationItemId;

                BackendServiceRequestRepo pRepo = ApplicationContextProxy.BackendServiceRequestRepo;
                IServiceRequestFactory pFactory = ServiceRequestFactory.CreateFactory(() => { return ProfileService.UpdatePlayerCustomData(pCustomData); });
                BackendServiceRequestSettings pRequestSettings = new BackendServiceRequestSettings(true, false, -1)
                {
                    AllowCancelOnError = true,
                    ShowWaitingPopup = true
                };

                // The returned id is polled once per frame until the repo reports the request
                // complete.
                int iRequestId = pRepo.QueueBackendServiceRequest(Localization.GetString("General_Loading"), pFactory, pRequestSettings);
                while (!pRepo.IsBackendServiceRequestCompleted(iRequestId))
                {
                    yield return null;
                }
                // On failure both fields go back to the values read at the start, so the local
                // profile matches what the backend holds, and the screen stays open.
                if (!pRepo.IsBackendServiceRequestSuccessful(iRequestId))
                {
                    pCustomData.Title = sOldTitle;
                    pCustomData.PreviousTitle = sOldPreviousTitle;
                    yield break;
                }
            }
            CustomizationItem pCustomizationItem = m_pSelectedTitleView.CustomizationItem;
            ProfileCustomizationItemData pProfileItem = pCustomizationItem.GetData();
            string sTitle = pProfileItem.DisplayTitleKeyName;
            string sTitleId = pCustomizationItem.GetEntityId();
            // Only titles whose data is not of planeswalker card type are reported as "CardTitle"
            // selections.
            if (pCustomizationItem.GetData().CardType != CardType.Planeswalker)
            {
                string sTitleType = "CardTitle";
                SingletonBehaviour<MixpanelManager>.Instance.TrackTitleSelected(sTitleType, sTitle, sTitleId);
            }
            else
            {
                Debug.LogWarning("TODO: Handle This");
            }

            HideTitles();
            m_pSelectYourTitleEventDispatcher.TriggerEvent(SelectYourTitleEvents.Close);
        }

        private void OpenSelectedTitle(TitleView pSelectedTitleView)
        {
            Entity pTitleCard = pSelectedTitleView.CustomizationItem.GetCard(m_pCardDB);
            if (pTitleCard != null)
            {
                // An index of -1 means the card is not in the carousel list, and then no
                // fullscreen event is raised.
                int index = m_lTitleCardIds.IndexOf(pTitleCard.Id);
                if(index >= 0)
                {
                    ApplicationEventDispatcher pEventDispatcher = ApplicationContextProxy.ApplicationEventDispatcher;
                    pEventDispatcher.ParameterObject = new CardFullscreenParameters
                    {
                        CardIDs = m_lTitleCardIds,
                        FocusedIndex = index,
                        TransitionOriginPoint = pSelectedTitleView.transform.position
                    };
                    pEventDispatcher.TriggerEvent(ApplicationEvents.ShowCardFullscreen);
                }                
            }
            else
            {
                pTitleCard = pSelectedTitleView.CustomizationItem.GetPlaneswalker(m_pPlaneswalkerDB);
                if(pTitleCard != null)
                {
                    Collection pCollection = ApplicationContextProxy.ApplicationContext.UserProfile.Collection;
                    Planeswalker pPlaneswalker = pCollection.GetPlaneswalkerByStaticId(pTitleCard.Id, true, true);
                    // A planeswalker the player does not own is shown as a locked preview built
                    // from the static data.
                    if (!pPlaneswalker.Owned)
                    {
                        pPlaneswalker = new Planeswalker(pTitleCard, new PlaneswalkerInfo(), true);
                        pPlaneswalker.Locked = true;
                        // Grants exactly the experience that CalculateExperienceRequiredToLevel
                        // returns for level 60, so the info view shows the preview at that level.
                        pPlaneswalker.GainExperience(pPlaneswalker.CalculateExperienceRequiredToLevel(60));
                    }
                    m_pPlaneswalkerInfoView.gameObject.SetActive(true);
                    m_pPlaneswalkerInfoView.Setup(pPlaneswalker);
                }
            }            
        }
    }
}
