/*
 * Drives the avatar picker. On Start it reads the saved avatar id, falling back to a configured
 * default. Once the planeswalker product cache is acquired, it spawns one AvatarView per avatar
 * customization item that matches a card type filter. Tapping an unlocked avatar highlights it and
 * shows the select button; tapping a locked or already highlighted one opens a fullscreen card or
 * planeswalker info view. Select saves the choice to the backend in a coroutine, restoring the old
 * values if the request fails, then tracks and closes. HideAvatars undoes everything ShowAvatars
 * sets up: spawned views and their listeners, art requests, the card id list and the selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Lorrorio.Core;
using Lorrorio.Localization;
using PathologicalGames;

using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Utilities;

using TMPro;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace PRIDEREN.View
{
	public class SelectAvatarView : MonoBehaviour
	{
	    #region Fields (Inspector)

        [Header("Avatar")]
        [SerializeField] private AvatarView               m_pAvatarViewPrefab            = null;
		[SerializeField] private SpawnPool                m_pAvatarSpawnPool             = null;

        [Header("UI")]
        [SerializeField] private RectTransform            m_pContentRoot                 = null;
		[SerializeField] private Button                   m_pSelectAvatarButton          = null;
		[SerializeField] private TextMeshProUGUI          m_pFiltersLabel                = null;
        [SerializeField] private GameObject               m_pNoFilterMatch               = null;
        [SerializeField] private PlaneswalkerInfoView     m_pPlaneswalkerInfoView        = null;
        
        [Header("Dispatchers")]
		[SerializeField] private SelectYourAvatarEventDispatcher m_pSelectYourAvatarEventDispatcher = null;
        /// <summary>
        /// The filter used by OpenView. An empty array lets every avatar through, since ShowAvatars
        /// treats a null or zero-length filter as no filter.
        /// </summary>
        [SerializeField] private CardType[]               m_lDefaultAvatarTypes          = new CardType[0];
        #endregion

        #region Fields
        /// <summary>
        /// The currently highlighted view. The select button is visible and wired to SelectAvatar
        /// only while this is set.
        /// </summary>
        private AvatarView                                m_pSelectedAvatarView          = null;
        
        /// <summary>
        /// Ids of the shown non-planeswalker card avatars, in spawn order. The whole list goes to
        /// the fullscreen viewer so it can page between them.
        /// </summary>
        private List<String>                              m_lAvatarCardIds               = new List<string>();

        // Models
        private ICardDatabase                             m_pCardDB                      = null;
        private IPlaneswalkerDatabase                     m_pPlaneswalkerDB              = null;

        // Cache
        private List<ArtManager.Texture2DRequest>         lAvatarArtRequests             = new List<ArtManager.Texture2DRequest>();

        // Misc
        private string                                    m_sSelectedAvatarId            = string.Empty;
        #endregion

        #region BehaviourMessages
        protected virtual void                            Start()
	    {
	        // The databases are resolved before the view opens, because ShowAvatars and
	        // OpenSelectedAvatar look up cards and planeswalkers through them.
	        m_pCardDB                                     = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>();
			m_pPlaneswalkerDB                             = ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>();

			m_pPlaneswalkerInfoView.gameObject.SetActive(false);

            UserProfile pUserProfile                      = ApplicationContextProxy.ApplicationContext.UserProfile;
			PlayerCustomData pCustomData                  = pUserProfile.GetCustomData();

            // This id decides which avatar ShowAvatars highlights, and HighlightAvatar updates it
            // as the user changes the selection.
            m_sSelectedAvatarId                           = pCustomData.Avatar;

            // A null or empty saved avatar falls back to the configured default id, so a highlight
            // can still be applied.
            if (string.IsNullOrEmpty(m_sSelectedAvatarId))
            {
                m_sSelectedAvatarId                       = GameUtility.GetConfigurationValueString("player_profile_customization_default_avatar_id");
            }

            // Avatars are shown only once the planeswalker product cache is acquired, through its
            // callback.
            ApplicationContextProxy.ApplicationContext.DataCache.AcquireCache(DataCache.Cache.PlaneswalkerProducts, () => OpenView());
        }
		
		protected virtual void                            Update()
	    {
            // Drops art requests that are done or cancelled, walking backwards so RemoveAt does
            // not shift entries still to be checked.
            for (int i = lAvatarArtRequests.Count - 1; i >= 0; --i)
	        {
	            ArtManager.Texture2DRequest pArtRequest   = lAvatarArtRequests[i];
	            if (pArtRequest.DoneOrCancelled)
	            {
	                lAvatarArtRequests.RemoveAt(i);
	            }
	        }
	    }
        #endregion

        #region Public Methods
		public void                                       OpenView()
	    {
            ShowAvatars(m_lDefaultAvatarTypes);
        }

        /// <summary>
        /// Clears the avatars and the info panel before dispatching Close, so listeners see the
        /// view already emptied.
        /// </summary>
        public void                                       CloseView()
		{
			HideAvatars();
			m_pPlaneswalkerInfoView.gameObject.SetActive(false);
            m_pSelectYourAvatarEventDispatcher.TriggerEvent(SelectYourAvatarEvents.Close);
		}

        /// <summary>
        /// Both filter buttons hide first, so listeners, art requests and card ids from the
        /// previous list are released before the new list is spawned.
        /// </summary>
        public void ShowPlaneswalkerAvatars()
        {
            HideAvatars();
            ShowAvatars(new CardType[] { CardType.Planeswalker });
        }

        public void ShowCardAvatars()
        {
            HideAvatars();
            ShowAvatars(new CardType[] { CardType.Creature, CardType.Support, CardType.Spell });
        }
        #endregion

        #region Private Helpers
        /// <summary>
        /// Despawns the whole pool, then spawns a view per avatar item whose card type passes the
        /// filter. Each view gets its lock and VIP state, a listener that routes taps to
        /// HighlightAvatar, and an art request tracked in lAvatarArtRequests. The label shows the
        /// shown count through the General_Filters format, and the no-match object appears when
        /// that count is zero.
        /// </summary>
        private void ShowAvatars(params CardType[] lCardTypes)
	    {
            m_pAvatarSpawnPool.DespawnAll();
		
	        CustomizationItems pCustomizationItems = ApplicationContextProxy.ApplicationContext.UserProfile.CustomizationItems;
	        List<CustomizationItem> pAvatars       = pCustomizationItems.GetItems(ProfileCustomizationItemType.Avatar, null);

            int iShownAvatars                      = 0;

	        foreach (CustomizationItem pCustomizationItem in pAvatars)
	        {
                if (lCardTypes == null                                 || 
                    lCardTypes.Length <= 0                             || 
                    lCardTypes.Contains(pCustomizationItem.GetData().CardType))
                {
					Transform pAvatarTransform            = m_pAvatarSpawnPool.Spawn(m_pAvatarViewPrefab.transform);
					// Passing false keeps the prefab's local layout values instead of its world
					// position when reparenting into the content root.
					pAvatarTransform.SetParent(m_pContentRoot, false);
					pAvatarTransform.localScale           = Vector3.one;
					AvatarView pAvatarView                = pAvatarTransform.GetComponent<AvatarView>();


					bool bIsUnlocked                      = pCustomizationItem.IsUnlocked();
					pAvatarView.SetLockState(!bIsUnlocked);
					bool bIsVIP                           = pCustomizationItem.IsVIP();
					pAvatarView.SetVIPState(bIsVIP);
                
                    pAvatarView.onOpenAvatar.AddListener((AvatarView pAvatar) =>
                    {
                        HighlightAvatar(pAvatar);
                    });

					ArtManager.Texture2DRequest pAvatarArtRequest = AvatarView.RequestImageForAvatarView(pAvatarView, pCustomizationItem, null);
					lAvatarArtRequests.Add(pAvatarArtRequest);

                    // An item that resolves to a card only feeds the fullscreen id list. One that
                    // doesn't is looked up as a planeswalker to set its store badge.
                    Entity pEntity                        = pCustomizationItem.GetCard(m_pCardDB);

                    if (pEntity != null)
					{
						CardData pCardData                = pEntity.GetComponent<CardData>();

                        // Only non-planeswalker cards can be opened in fullscreen.
						if (pCardData != null && !pCardData.Types.Contains(CardType.Planeswalker))
						{
							m_lAvatarCardIds.Add(pEntity.Id);
						}
					}
                    else
                    {
                        pEntity                           = pCustomizationItem.GetPlaneswalker(m_pPlaneswalkerDB);

                        if (pEntity != null)
                        {
                            Collection pUserPlaneswalkers = ApplicationContextProxy.ApplicationContext.UserProfile.Collection;
                            Planeswalker pPlaneswalker    = pUserPlaneswalkers.GetPlaneswalkerByStaticId(pEntity.Id, true, true);

                            if (pPlaneswalker != null)
                            {
                                // Not owned and in store gives IsAvailableInStore; not owned and
                                // coming soon gives WillBeAvailableSoon; owned, or neither flag,
                                // or not in the collection gives None. If neither lookup finds an
                                // entity, no store state is set here.
                                if (!pPlaneswalker.Owned && pPlaneswalker.IsAvailableInStore)
                                {
                                    pAvatarView.SetStoreState(AvatarStoreState.IsAvailableInStore);
                                }
                                else if (!pPlaneswalker.Owned && pPlaneswalker.WillBeAvailableSoon)
                                {
                                    pAvatarView.SetStoreState(AvatarStoreState.WillBeAvailableSoon);
                                }
                                else
                                {
                                    pAvatarView.SetStoreState(AvatarStoreState.None);
                                }
                            }
                            else
                            {
                                pAvatarView.SetStoreState(AvatarStoreState.None);
                            }
                        }
                    }

					// Restores the saved selection: a matching unlocked avatar is highlighted
					// through HighlightAvatar, which also shows the select button. A locked match
					// stays unhighlighted.
					if (!pAvatarView.Locked && !string.IsNullOrEmpty(m_sSelectedAvatarId))
					{
						string sCustomizationItemId           = pCustomizationItem.GetEntityId();

						if (m_sSelectedAvatarId.Equals(sCustomizationItemId))
						{
							HighlightAvatar(pAvatarView);
						}
					}
                    
                    ++iShownAvatars;
                }
	        }
        
            m_pFiltersLabel.text = string.Format(Localization.GetString("General_Filters"), iShownAvatars);
            if (iShownAvatars > 0)
            {
                m_pNoFilterMatch.SetActive(false);
            }
            else
            {
                m_pNoFilterMatch.SetActive(true);
            }
        }

	    /// <summary>
	    /// Works as a two-step tap. The first tap on an unlocked avatar selects it. A tap on a
	    /// locked avatar, or a second tap on the highlighted one, opens its details instead.
	    /// </summary>
	    private void                                      HighlightAvatar(AvatarView pSelectedAvatarView)
	    {
			// Unlocked avatars only can be highlighted.
			if (pSelectedAvatarView.Locked || pSelectedAvatarView.IsHighlighted())
			{
                OpenSelectedAvatar(pSelectedAvatarView);
				return;
			}
			
			// Remove highlight from previously selected avatar.
            if (m_pSelectedAvatarView != null)
		    {
		        m_pSelectedAvatarView.SetHighlightActive(false);
                m_pSelectAvatarButton.gameObject.SetActive(false);
                // The listener is removed before it is added again below, so SelectAvatar stays
                // registered once however often the selection changes.
                m_pSelectAvatarButton.onClick.RemoveListener(SelectAvatar);
			}

            m_pSelectedAvatarView                   = pSelectedAvatarView;
            m_sSelectedAvatarId                     = pSelectedAvatarView.CustomizationItem.GetEntityId();
			
			// Highlight newly selected avatar and save id.
            if (m_pSelectedAvatarView != null)
            {
                m_pSelectedAvatarView.SetHighlightActive(true);
                m_pSelectAvatarButton.gameObject.SetActive(true);
            
                m_pSelectAvatarButton.onClick.AddListener(SelectAvatar);
            }
        }
        
        /// <summary>
        /// Runs the save as a coroutine, so the backend request can be polled frame by frame.
        /// </summary>
        private void                                      SelectAvatar()
		{
            StartCoroutine(SelectAvatarCoroutine());
        }

        /// <summary>
        /// Saves the choice to the backend and waits until the request finishes. Analytics tracking
        /// and closing happen only once the save succeeded.
        /// </summary>
        private IEnumerator                               SelectAvatarCoroutine()
        {
            string sNewAvatar                             = string.Empty;

            UserProfile pUserProfile                      = ApplicationContextProxy.ApplicationContext.UserProfile;
            PlayerCustomData pCustomData                  = pUserProfile.GetCustomData();

            if (pCustomData != null)
            {
                // The old values are kept so a failed save can put the custom data back as it was.
                string sOldAvatar                         = pCustomData.Avatar;
                string sOldPreviousAvatar                 = pCustomData.PreviousAvatar;
                // A null current avatar is replaced by the default item's id, so the
                // previous-avatar state below has a value to work with.
                if (pCustomData.Avatar == null)
                {
                    pCustomData.Avatar                    = PlayerProfileController.GetCustomizationItem(null, GameUtility.GetConfigurationValueString("player_profile_customization_default_avatar_id")).Id;
                }

				string sCustomizationItemId               = m_pSelectedAvatarView.CustomizationItem.GetEntityId();
				// The state computed from the selected item and the current and previous avatars
				// becomes the new PreviousAvatar, and the selected item's id becomes the Avatar.
				sNewAvatar                                = GameUtility.GetNewPreviousItemState(m_pSelectedAvatarView.CustomizationItem, pCustomData.PreviousAvatar, pCustomData.Avatar, sNewAvatar);
				pCustomData.PreviousAvatar                = sNewAvatar;
            
				pCustomData.Avatar                        = sCustomizationItemId;

                BackendServiceRequestRepo pRepo           = ApplicationContextProxy.BackendServiceRequestRepo;
                IServiceRequestFactory pFactory           = ServiceRequestFactory.CreateFactory(() => ProfileService.UpdatePlayerCustomData(pCustomData));
                int iRequestId                            = pRepo.QueueBackendServiceRequest(Localization.GetString("General_Loading"), pFactory, new BackendServiceRequestSettings(true, false, -1, null) { AllowCancelOnError = true, ShowWaitingPopup = true });

                // Polls once per frame until the queued request reports completion.
                while (!pRepo.IsBackendServiceRequestCompleted(iRequestId))
                {
                    yield return null;
                }

                // On failure the local values are restored and the coroutine stops, so no tracking
                // is sent and the view stays open for another try.
                if (!pRepo.IsBackendServiceRequestSuccessful(iRequestId))
                {
                    pCustomData.Avatar                    = sOldAvatar;
                    pCustomData.PreviousAvatar            = sOldPreviousAvatar;
                    yield break;
                }
            }
            
            // Reached after a successful save, or straight away when there is no custom data to
            // save.
            CustomizationItem pCustomizationItem          = m_pSelectedAvatarView.CustomizationItem;
			string sAvatarId                               = pCustomizationItem.GetEntityId();
			// Planeswalker avatars are reported as "PwAvatar" and all others as "CardAvatar",
			// together with the display asset name and the entity id.
			string sAvatarType                             = pCustomizationItem.GetData().CardType == CardType.Planeswalker ? "PwAvatar" : "CardAvatar";
			string sAvatarKey                              = pCustomizationItem.GetData().DisplayAssetName;
			SingletonBehaviour<MixpanelManager>.Instance.TrackAvatarSelected(sAvatarType, sAvatarKey, sAvatarId);

            HideAvatars();
            m_pSelectYourAvatarEventDispatcher.TriggerEvent(SelectYourAvatarEvents.Close);
        }

        /// <summary>
        /// A card opens the fullscreen viewer only if its id is in m_lAvatarCardIds, so
        /// planeswalker-typed cards do nothing here. A planeswalker opens the info panel. One that
        /// is missing from the collection or not owned is shown as a locked placeholder built from
        /// the static entity, given the experience that CalculateExperienceRequiredToLevel returns
        /// for 60.
        /// </summary>
        private void                                      OpenSelectedAvatar(AvatarView pSelectedAvatarView)
        {
            Entity pEntity                                = pSelectedAvatarView.CustomizationItem.GetCard(m_pCardDB);

			if (pEntity != null)
			{
				int iIndex                                = m_lAvatarCardIds.IndexOf(pEntity.Id);
			
				if (iIndex >= 0)
				{
					ApplicationEventDispatcher pDispatcher  = ApplicationContextProxy.ApplicationEventDispatcher;
					// The whole id list goes along with the tapped card's index, so the viewer
					// starts on that card and its transition starts from the avatar's position.
					pDispatcher.ParameterObject             = new CardFullscreenParameters()
					{
						CardIDs                               = m_lAvatarCardIds,
						FocusedIndex                          = iIndex,
						TransitionOriginPoint                 = pSelectedAvatarView.transform.position,
						DuplicatesAllowed                     = true
					};
					pDispatcher.TriggerEvent(ApplicationEvents.ShowCardFullscreen);
				}
			}
            else
            {
                pEntity = pSelectedAvatarView.CustomizationItem.GetPlaneswalker(m_pPlaneswalkerDB);

                if (pEntity != null)
                {
                    Collection pUserPlaneswalkers = ApplicationContextProxy.ApplicationContext.UserProfile.Collection;
                    Planeswalker pPlaneswalker    = pUserPlaneswalkers.GetPlaneswalkerByStaticId(pEntity.Id, true, true);

                    if (pPlaneswalker == null || !pPlaneswalker.Owned)
                    {
                        pPlaneswalker             = new Planeswalker(pEntity, new PlaneswalkerInfo(), true);
                        pPlaneswalker.Locked      = true;
                        pPlaneswalker.GainExperience(pPlaneswalker.CalculateExperienceRequiredToLevel(60));
                    }

                    m_pPlaneswalkerInfoView.gameObject.SetActive(true);
                    m_pPlaneswalkerInfoView.Setup(pPlaneswalker);
                }
            }
        }

		/// <summary>
		/// Tears down what ShowAvatars built. It removes tap listeners before despawning, so pooled
		/// views don't keep old handlers, then cancels pending art loads, clears the card id list
		/// and the selection, and hides the select button.
		/// </summary>
		public void                                       HideAvatars()
	    {
			// Despawn View's
			for (int i = m_pAvatarSpawnPool._spawned.Count - 1; i >= 0; --i)
            {
                Transform pAvatarTransform                = m_pAvatarSpawnPool._spawned[i];
                AvatarView pAvatarView                    = pAvatarTransform.GetComponent<AvatarView>();
				pAvatarView.onOpenAvatar.RemoveAllListeners();
                m_pAvatarSpawnPool.Despawn(pAvatarTransform);
            }

            // Cancel Image requests
            for (int i = lAvatarArtRequests.Count - 1; i >= 0; --i)
            {
                ArtManager.Texture2DRequest pAvatarArtRequest = lAvatarArtRequests[i];
                // Requests are cancelled and removed back to front, so RemoveAt does not shift
                // entries still to be visited.
                pAvatarArtRequest.Cancel();

                lAvatarArtRequests.RemoveAt(i);
            }

	        m_lAvatarCardIds.Clear();

			if (m_pSelectedAvatarView != null)
			{
	            m_pSelectedAvatarView.SetHighlightActive(false);
			}
            m_pSelectedAvatarView                         = null;

            m_pSelectAvatarButton.gameObject.SetActive(false);
            m_pSelectAvatarButton.onClick.RemoveListener(SelectAvatar);
        }
        #endregion
    }
}
