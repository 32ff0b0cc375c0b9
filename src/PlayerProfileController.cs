/*
 * Fills a player profile screen, either for the local player or, in visiting mode, for
 * ApplicationContextProxy.OtherProfile. SetVisiting should be called before PopulateFields,
 * because every populate step reads the profile through GetUserProfile and branches on the
 * visiting flag. PopulateFields turns on the content and then fills the name, guild, colour
 * mastery, visit-only objects, avatar and title, level and XP, and favorite decks in turn. On the
 * local player's own profile, a locked VIP avatar or title falls back to the stored previous item,
 * and that change is saved through ProfileService. The static helpers look up customization data
 * in the static database and owned items in the local user's profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using PRIDEREN.View;
using Solmevio.UGUI;
using Solmevio.Utils;
using Lorrorio.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class PlayerProfileController : AutoReferenceMonoBehaviour {
    // Handlers
    [SerializeField]
    private GameObject          m_pContentView;

    [SerializeField]
    private ColorMasteryView _colorMasteryView;
    [SerializeField]
    private ColorMasteryDetailsView _colorMasteryDetailsView;
    [SerializeField]
    private GameObject _infosPopup;

    [SerializeField]
    private Text _nameText;

    // Avatar

    [Header("Avatar")]
    [SerializeField]
    private RawImage            m_imageAvatar;
    [SerializeField]
    private GameObject          m_pNoAvatarContent;

    // Progression
    [SerializeField]
    private TextMeshProUGUI      m_textPlayerLevel;
    [SerializeField]
    private TextMeshProUGUI      m_textPlayerExp;
    [SerializeField]
    private Image                m_imageExpFill;
    [SerializeField]
    private TextMeshProUGUI      m_textPlayerTitleName;

    // Title
    [SerializeField]
    private TextMeshProUGUI      m_textPlayerTitleDesc;

    // Deck List
    [SerializeField]
    private UGUIDeckListView m_pDeckListView;

    // User mode
    [Header("Visit mode")]
    [SerializeField]
    private GameObject[]        m_vShowInVisit;
    [SerializeField]
    private GameObject[]        m_vHiddenInVisit;

    [SerializeField]
    private Button          m_pCloseButton;

    // Guild
    [Header("Guild")]
    [SerializeField]
    private PlayerProfileGuildController m_pPlayerProfileGuildController;

    // Favorite Decks
    [Header("Favorite Deck")]
    [SerializeField]
    private UGUIFavoriteDeckListView m_pUGUIFavoriteDeckListView;

    // Tab View
    [SerializeField]
    private UGUITabView         _tabView;

    // Event Dispatchers
    [Header("Event Dispatchers")]
    [SerializeField]
    private PlayerProfileEventDispatcher    _playerProfileEventDispatcher;
    [SerializeField]
    [IgnoreAutoReference]
    protected      MainMenuEventDispatcher  _mainMenuEventDispatcher;

    // VIP Related
    [Header("VIP")]
    [SerializeField]
    private Color                m_cTitleVIPColor;
    [SerializeField]
    private ProfileVIPIcon       m_pProfileVIPIcon;

    // Private class variables
    private bool m_bVisitingMode = false;

#region MonoBehaviour Functions
    /// <summary>
    /// The content stays hidden until PopulateFields turns it on.
    /// </summary>
    protected void Start() {
        if (m_pContentView != null) {
            m_pContentView.SetActive(false);
        }
    }
#endregion

#region Pubilc Functions
    public void PopulateFields() {
        if (m_pContentView != null) {
            m_pContentView.SetActive(true);
        }

        // set the player profile name
        string pName = GetUserProfile().Username;
        // A profile with no username shows a localized generic player label instead.
        if (String.IsNullOrEmpty(pName)) {
            pName = Localization.GetString("Leaderboard_List_Player");
        }
        _nameText.text = pName;

        // set the player's guild data
        if (m_pPlayerProfileGuildController != null) {
            m_pPlayerProfileGuildController.SetUserProfile(GetUserProfile());
        }

        // UpdateContents runs before the customization and deck steps. Those steps set the active
        // state of some objects again, and an object that also sits in a visit list keeps the
        // later setting.
        PopulateColorMasteryView();
        PopulateColorMasteryDetailsView();
        UpdateContents();
        PopulateCustomization();
        PopulateProgression();
        PopulateFavoriteDecks();

        if (m_pProfileVIPIcon != null)
        {
            m_pProfileVIPIcon.SetVip(GetUserProfile().Vip);
        }
    }

    /// <summary>
    /// Every populate step goes through here, so changing the visiting flag after PopulateFields
    /// has no effect until it is called again.
    /// </summary>
    private UserProfile GetUserProfile() {
        if ( IsVisiting() ) {
            return ApplicationContextProxy.OtherProfile;
        } else {
            return ApplicationContextProxy.UserProfile;
        }
    }

    public bool IsShowingInfos() {
        return _infosPopup.activeSelf;
    }

    public void ShowInfos() {
        _infosPopup.gameObject.SetActive(true);
    }

    public void HideInfos() {
        _infosPopup.gameObject.SetActive(false);
    }

    public void SetSelected() {
        // Selects the tab that is already selected again, with true as the second argument.
        _tabView.SetSelectedTab(_tabView.GetSelectedTab(), true);
    }

    public void SetCloseButtonActive(bool bActive) {
        m_pCloseButton.gameObject.SetActive(bActive);
    }
#endregion

#region ColorMasteryView methods
    /// <summary>
    /// Each of the five mana colours gets the same three values from the profile: a tier ratio, a
    /// tier image index and a ratio text.
    /// </summary>
    private void PopulateColorMasteryView() {
        float redRatio = GetUserProfile().GetColorMasteryValueTierRatio(ManaColor.Red);
        int redTierIndex = GetUserProfile().GetColorMasteryTierIndex(ManaColor.Red);
        string redTierRatioText = GetUserProfile().GetColorMasteryValueTierRatioText(ManaColor.Red);
        _colorMasteryView.SetRedRatio(redRatio);
        _colorMasteryView.SetRedTierImage(redTierIndex);
        _colorMasteryView.SetRedRatioText(redTierRatioText);

        float blueRatio = GetUserProfile().GetColorMasteryValueTierRatio(ManaColor.Blue);
        int blueTierIndex = GetUserProfile().GetColorMasteryTierIndex(ManaColor.Blue);
        string blueTierRatioText = GetUserProfile().GetColorMasteryValueTierRatioText(ManaColor.Blue);
        _colorMasteryView.SetBlueRatio(blueRatio);
        _colorMasteryView.SetBlueTierImage(blueTierIndex);
        _colorMasteryView.SetBlueRatioText(blueTierRatioText);

        float greenRatio = GetUserProfile().GetColorMasteryValueTierRatio(ManaColor.Green);
        int greenTierIndex = GetUserProfile().GetColorMasteryTierIndex(ManaColor.Green);
        string greenTierRatioText = GetUserProfile().GetColorMasteryValueTierRatioText(ManaColor.Green);
        _colorMasteryView.SetGreenRatio(greenRatio);
        _colorMasteryView.SetGreenTierImage(greenTierIndex);
        _colorMasteryView.SetGreenRatioText(greenTierRatioText);

        float blackRatio = GetUserProfile().GetColorMasteryValueTierRatio(ManaColor.Black);
        int blackTierIndex = GetUserProfile().GetColorMasteryTierIndex(ManaColor.Black);
        string blackTierRatioText = GetUserProfile().GetColorMasteryValueTierRatioText(ManaColor.Black);
        _colorMasteryView.SetBlackRatio(blackRatio);
        _colorMasteryView.SetBlackTierImage(blackTierIndex);
        _colorMasteryView.SetBlackRatioText(blackTierRatioText);

        float whiteRatio = GetUserProfile().GetColorMasteryValueTierRatio(ManaColor.White);
        int whiteTierIndex = GetUserProfile().GetColorMasteryTierIndex(ManaColor.White);
        string whiteTierRatioText = GetUserProfile().GetColorMasteryValueTierRatioText(ManaColor.White);
        _colorMasteryView.SetWhiteRatio(whiteRatio);
        _colorMasteryView.SetWhiteTierImage(whiteTierIndex);
        _colorMasteryView.SetWhiteRatioText(whiteTierRatioText);
    }

    private void PopulateColorMasteryDetailsView()
    {
        // The details view is optional; without one the method does nothing.
        if (_colorMasteryDetailsView == null)
        {
            return;
        }

        // A profile with no collection hides the details view instead of showing zero counts.
        if (GetUserProfile().Collection == null)
        {
            _colorMasteryDetailsView.gameObject.SetActive(false);
            return;
        }
        else
        {
            _colorMasteryDetailsView.gameObject.SetActive(true);
        }

        // The cards are copied into a new list, so removing planeswalkers below leaves the
        // profile's collection unchanged.
        List<CollectionCard> collectionCards = new List<CollectionCard>(GetUserProfile().Collection.AllCards);
        List<CollectionCard> planeswalkerCards = new List<CollectionCard>();
        int masteredCardCount = 0;
        foreach (CollectionCard collectionCard in collectionCards)
        {
            // The owned check is repeated inside IsCardMastered, so a card must be owned to count
            // here.
            if (collectionCard.Owned && IsCardMastered(collectionCard))
            {
                masteredCardCount++;
            }
        }

        foreach (CollectionCard collectionCard in collectionCards)
        {
            CardData pCardData = collectionCard.Data;
            if (pCardData.Types.Contains(CardType.Planeswalker))
            {
                planeswalkerCards.Add(collectionCard);
            }
        }

        // Planeswalkers are gathered first and removed afterwards, because the list can't be
        // changed while the loop above walks it.
        foreach (CollectionCard collectionCard in planeswalkerCards)
        {
            collectionCards.Remove(collectionCard);
        }
        // The total excludes planeswalker cards; the mastered count above is taken over the full
        // copied list before removal.
        int totalCards = collectionCards.Count;

        // For example, 12 mastered cards out of 80 non-planeswalker cards give the text "12/80".
        string cardRatioText = masteredCardCount + "/" + totalCards;
        _colorMasteryDetailsView.SetRatioMasteredTotalCardsText(cardRatioText);

        int masteredPlaneswalkerCount = 0;
        // Planeswalkers have their own ratio, where "mastered" means IsMaxLevel. Four max-level
        // planeswalkers out of ten give "4/10".
        List<Planeswalker> planeswalkers = GetUserProfile().Collection.GetPlaneswalkers(false, false, false, true);
        foreach (Planeswalker planeswalker in planeswalkers)
        {
            if (planeswalker.IsMaxLevel)
            {
                masteredPlaneswalkerCount++;
            }
        }
        int totalPlaneswalkers = planeswalkers.Count;

        cardRatioText = masteredPlaneswalkerCount + "/" + totalPlaneswalkers;
        _colorMasteryDetailsView.SetRatioMasteredTotalPlaneswalkerText(cardRatioText);
    }

    /// <summary>
    /// A card is mastered when it is owned and its XP reaches the threshold set for its rarity in
    /// the game configuration database.
    /// </summary>
    private static bool IsCardMastered( PRIDEREN.Model.CollectionCard collectionCard ) {
        IGameConfigurationDatabase       pGameConfigurationDB= ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();

        bool bResult = false;

        // Exit if we don't own the card
        if ( !collectionCard.Owned ) {
            return false;
        }

        // For the moment only the xp count
        int xpCount = collectionCard.Xp;

        int xpNeededForMastery;
        switch ( collectionCard.Data.Rarity ) {
            // Any rarity not listed below, such as a new enum value, uses the common threshold.
            default:
            case PRIDEREN.Data.Rarity.Common:
            {
                xpNeededForMastery = pGameConfigurationDB.GetConfigurationValue<Int32>( "xp_to_mastery_common" );
            } break;

            case PRIDEREN.Data.Rarity.Uncommon:
            {
                xpNeededForMastery = pGameConfigurationDB.GetConfigurationValue<Int32>( "xp_to_mastery_uncommon" );
            } break;

            case PRIDEREN.Data.Rarity.Rare:
            {
                xpNeededForMastery = pGameConfigurationDB.GetConfigurationValue<Int32>( "xp_to_mastery_rare" );
            } break;

            case PRIDEREN.Data.Rarity.Mythic:
            {
                xpNeededForMastery = pGameConfigurationDB.GetConfigurationValue<Int32>( "xp_to_mastery_mythic" );
            } break;

            case PRIDEREN.Data.Rarity.Masterpiece:
            {
                xpNeededForMastery = pGameConfigurationDB.GetConfigurationValue<Int32>( "xp_to_mastery_masterpiece" );
            } break;
        }

        // Check if xpCount overflows the xpNeeded tier
        if ( xpCount >= xpNeededForMastery ) {
            // The threshold is inclusive. With a common threshold of 100, a card with exactly 100
            // XP counts as mastered.
            bResult = true;
        }

        return bResult;
    }

#endregion

#region Visiting Functions
    /// <summary>
    /// Only stores the flag; nothing is redrawn until PopulateFields runs again.
    /// </summary>
    public void SetVisiting( bool bVisiting ) {
        m_bVisitingMode = bVisiting;
    }

    private bool IsVisiting() {
        return m_bVisitingMode;
    }

    /// <summary>
    /// Visiting turns on every object in m_vShowInVisit and turns off every object in
    /// m_vHiddenInVisit, and leaving visit mode does the reverse. Null entries in either array are
    /// skipped.
    /// </summary>
    private void UpdateContents() {
        bool    bVisiting= IsVisiting();

        // Hide/Show main content elements
        bool bHidden = !bVisiting;
        foreach ( GameObject pGameObject in m_vHiddenInVisit ) {
            if ( pGameObject != null ) {
                pGameObject.SetActive( bHidden );
            }
        }

        foreach ( GameObject pGameObject in m_vShowInVisit ) {
            if ( pGameObject != null ) {
                pGameObject.SetActive( bVisiting );
            }
        }
    }
#endregion

#region Customization Functions
    /// <summary>
    /// Works through the avatar first and then the title. Each fallback for a missing or locked
    /// item is decided here and in RequestImageForAvatar.
    /// </summary>
    private void PopulateCustomization()
    {
        PlayerCustomData pCustomData = GetUserProfile().GetCustomData();

        // Populate avatar
        ProfileCustomizationItemData pAvatarItemData = RequestImageForAvatar(m_imageAvatar, GetUserProfile());
        bool bHasAvatar = (pAvatarItemData != null);

        if (m_textPlayerTitleName != null) {
            m_textPlayerTitleName.text = GetUserProfile().Username;
        }

        // Populate title
        ProfileCustomizationItemData pTitleItemData = null;
        CustomizationItem pTitleItem = null;
        string sTitleId = null;
        string sPreviousTitleId = null;
        if( pCustomData != null ) {
            sTitleId = pCustomData.Title;
            sPreviousTitleId = pCustomData.PreviousTitle;
        }
            
        // A missing or unknown title id falls back to the default title id from the game
        // configuration. The result is null only if neither id is found.
        pTitleItemData = GetCustomizationItem(sTitleId, GameUtility.GetConfigurationValueString( "player_profile_customization_default_title_id", null ) );
        // This lookup always searches the local user's owned items, even when visiting. It is null
        // when the id is empty or not owned there, and then the VIP coloring is skipped.
        pTitleItem = GetCustomizationItemById(sTitleId);
        // bHasTitle is decided before the VIP fallback below. A fallback to an empty previous id
        // still finds data through the default title id.
        bool bHasTitle = (pTitleItemData != null);

        if (m_textPlayerTitleDesc != null) {
            if (bHasTitle) {
                if (pTitleItem != null){
                    if (pTitleItem.IsVIP()){
                        // On the local player's own profile, a locked VIP title reverts to the
                        // previous title, or the default if there is none, and the change is saved
                        // to the server. The previous id is cleared, so this happens only once.
                        // This path reaches pCustomData, which is only non-null when custom data
                        // exists.
                        if (!pTitleItem.IsUnlocked() && !IsVisiting()){
                            pTitleItemData = GetCustomizationItem(sPreviousTitleId, GameUtility.GetConfigurationValueString("player_profile_customization_default_title_id", null));
                            pCustomData.Title = sPreviousTitleId;
                            pCustomData.PreviousTitle = String.Empty;
                            PRIDEREN.Service.ProfileService.UpdatePlayerCustomData(pCustomData);
                            m_textPlayerTitleDesc.color = Color.white;

                        }
                        else{
                            m_textPlayerTitleDesc.color = m_cTitleVIPColor;
                        }
                    }
                    else{
                        m_textPlayerTitleDesc.color = Color.white;

                    }
                }
                // pTitleItemData may now hold the previous or default title chosen by the VIP
                // fallback.
                m_textPlayerTitleDesc.text = Localization.GetString(pTitleItemData.DisplayTitleKeyName);
            }
            else if (IsVisiting()) {
                // A visited player with no title gets a "no title" text; the local player is asked
                // to pick one instead.
                m_textPlayerTitleDesc.text = Localization.GetString("PlayerProfile_NoTitle");
            }
            else {
                m_textPlayerTitleDesc.text = Localization.GetString("PlayerProfile_SelectTitle");
            }
        }
    }

    /// <summary>
    /// Loads the avatar art for a profile into pImage and returns its customization data, or null
    /// if neither the stored avatar nor the default avatar exists. The image is hidden when there
    /// is no avatar data. A null pImage skips both the display and the VIP fallback, but the data
    /// is still returned.
    /// </summary>
    public static ProfileCustomizationItemData RequestImageForAvatar( RawImage pImage, UserProfile pUserProfile ) {
        PlayerCustomData pCustomData = pUserProfile.GetCustomData();

        ProfileCustomizationItemData pAvatarItemData = null;
        CustomizationItem pAvatarItem = null;

        string sAvatarId = null;
        string sPreviousAvatarId = null;
        if ( pCustomData != null ) {
            sAvatarId = pCustomData.Avatar;
            sPreviousAvatarId = pCustomData.PreviousAvatar;
        }

        // Lookup order: the stored avatar id, then the configured default avatar id.
        pAvatarItemData = GetCustomizationItem(sAvatarId, GameUtility.GetConfigurationValueString( "player_profile_customization_default_avatar_id", null ) );
        // Ownership and VIP status come from the local user's items, whatever profile was passed
        // in.
        pAvatarItem = GetCustomizationItemById(sAvatarId);
        bool bHasAvatar = (pAvatarItemData != null);

        if( pImage != null ) {
            pImage.gameObject.SetActive( bHasAvatar );

            if( bHasAvatar ) {
                // Same fallback as the title: on the local player's own profile, a locked VIP
                // avatar reverts to the previous one and persists the change.
                if (pAvatarItem != null && pAvatarItem.IsVIP() && !pAvatarItem.IsUnlocked() && pUserProfile == ApplicationContextProxy.ApplicationContext.UserProfile)
                {
                    // The previous avatar id is used, or the default if that id is empty or
                    // unknown. The cleared previous id means a second pass just uses the default.
                    pAvatarItemData = GetCustomizationItem(sPreviousAvatarId, GameUtility.GetConfigurationValueString("player_profile_customization_default_avatar_id", null));
                    pCustomData.Avatar = sPreviousAvatarId;
                    pCustomData.PreviousAvatar = String.Empty;
                    PRIDEREN.Service.ProfileService.UpdatePlayerCustomData(pCustomData);
                }

                // The avatar is drawn from card art: the asset set and name give the path, and the
                // tall rect data frames the image.
                string sCardName = pAvatarItemData.DisplayAssetName;
                string sSetName = pAvatarItemData.DisplayAssetSet;
                string sAvatarArtPath = ArtManager.GetCardArtPath(sSetName, sCardName);
                ArtManager.RequestFramedRawImage(sCardName, sAvatarArtPath, pImage, pAvatarItemData.DisplayAssetRectDataTall, pAvatarItemData.TextureSizeType, true);
            }
        }

        // The returned data is the avatar actually displayed, after any VIP fallback.
        return pAvatarItemData;
    }

    /// <summary>
    /// Searches every profile customization entity for sStaticId first and for sDefaultId second.
    /// Both comparisons are exact string matches. An empty or null id skips its search, so
    /// GetCustomizationItem(null, null) returns null.
    /// </summary>
    public static ProfileCustomizationItemData GetCustomizationItem( string sStaticId, string sDefaultId = null ) {
        IProfileCustomizationDatabase   pProfileCustomizationDB = ApplicationContextProxy.StaticDatabaseLocator.Get<IProfileCustomizationDatabase>();

        List<PRIDEREN.Data.Entity> vCustomizationItems= pProfileCustomizationDB.GetProfileCustomizations();
        Entity                          pCustomizationItem= null;

        // Search for the static id
        if( !string.IsNullOrEmpty( sStaticId ) ) {
            // List.Find returns the first match, or null when none matches.
            pCustomizationItem= vCustomizationItems.Find( delegate ( Entity obj ) {
                return obj.Id == sStaticId;
            });
        }

        // Default
        if(    pCustomizationItem == null &&
            !string.IsNullOrEmpty( sDefaultId ) )
        {
            pCustomizationItem= vCustomizationItems.Find( delegate ( Entity obj ) {
                return obj.Id == sDefaultId;
            });
        }

        // if not null
        if( pCustomizationItem != null ) {
            // If the found entity has no ProfileCustomizationItemData component, the result is
            // whatever GetComponent gives for a missing component.
            return pCustomizationItem.GetComponent<ProfileCustomizationItemData>();
        }

        return null;
    }

    /// <summary>
    /// Returns the first item in the local user's CustomizationItems whose entity id equals
    /// sItemID, or null for an empty id or no match. Ownership state such as IsUnlocked is read
    /// from the returned item.
    /// </summary>
    public static CustomizationItem GetCustomizationItemById(string sItemID)
    {
        UserProfile pUserProfile = ApplicationContextProxy.ApplicationContext.UserProfile;
        CustomizationItems pCustomizationItems = pUserProfile.CustomizationItems;
        List<CustomizationItem> vCustomizationItems = pCustomizationItems.GetItems();
        CustomizationItem pCustomizationItem = null;
        if (!string.IsNullOrEmpty(sItemID))
        {
            foreach (CustomizationItem item in vCustomizationItems)
            {
                if (item.GetEntityId() == sItemID)
                {
                    pCustomizationItem = item;
                    break;
                }
            }
        }

        if (pCustomizationItem != null)
        {
            return pCustomizationItem;
        }

        return null;
    }
#endregion

#region Progression Functions
    /// <summary>
    /// The level is always shown. The XP text and fill bar are shown only on the local player's own
    /// profile, and each widget is optional.
    /// </summary>
    private void PopulateProgression() {
        int playerLevel = GetUserProfile().GetLevel();
        if (m_textPlayerLevel != null) {
            m_textPlayerLevel.text = playerLevel.ToString();
        }

        if ( IsVisiting() ) {
            // Don't show exp when visiting
        }
        else {
            int expPoints = GetUserProfile().GetExpPoints();
            // The requirement is taken for the current level, so the bar shows progress inside
            // that level.
            int expRequirement = GameUtility.GetPlayerRequiredExp(playerLevel);

            if (m_textPlayerExp != null) {
                m_textPlayerExp.text = string.Format( Localization.GetString("PlayerProfile_ExpProgress"), expPoints, expRequirement );
            }

            if (m_imageExpFill != null) {
                // The float casts avoid integer division. For example, 50 XP of 200 needed gives a
                // fill of 0.25 instead of 0.
                float ratio = (float)expPoints / (float)expRequirement;
                m_imageExpFill.fillAmount = ratio;
            }
        }
    }
#endregion

#region Favorite Deck Functions
    private void PopulateFavoriteDecks() {
        UserProfile pUserProf = GetUserProfile();
        // Only a visited profile fills the large deck list from its favorite decks. The local
        // player gets the favorite deck editor toggled on below instead.
        if( IsVisiting() ) {
            Collection  pCollection= pUserProf.Collection;
            if( pCollection == null ) {
                Debug.LogError( "Must have Collection to show favorite decks" );
                return;
            }

            IGameConfigurationDatabase  pGameConfigurationDB= ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
            // Favorite slots holding this configured id count as empty and are left out, so the
            // list can be shorter than the number of slots.
            string                      sEmptyDeck= pGameConfigurationDB.GetConfigurationValue( "empty_deck_slot_id" );

            List<FavoriteDeck>          vFavoriteDecks= pCollection.FavoriteDecks;
            List<Deck>                  vDecks= new List<Deck>( vFavoriteDecks.Count );

            foreach( FavoriteDeck pFavoriteDeck in vFavoriteDecks ) {
                // Don't add deck if this slot is empty
                if( !string.Equals( pFavoriteDeck.GetDeckId(), sEmptyDeck ) ) {
                    // The favorite slot stores an inventory id, which is resolved against the
                    // visited player's collection.
                    Deck            pDeck= pCollection.GetDeckByInventoryId( pFavoriteDeck.GetDeckId() );
                    vDecks.Add( pDeck );
                }
            }

            // Show decks
            ScrollRect		pScrollRect= m_pDeckListView.GetComponentInChildren<ScrollRect>();
            // The visited profile is passed along and OnClickDeck is used as the click callback.
            // The second argument is null.
            m_pDeckListView.ShowDecks( vDecks, null, OnClickDeck, GetUserProfile());
            // Decks on another player's profile can't be added to or removed from favorites.
            foreach( DeckView pDeckView in m_pDeckListView.CurrentViews ) {
                pDeckView.DisableFavoriteDeckButton();
            }

            if( pScrollRect != null ) {
                // Scroll to the left on show
                pScrollRect.horizontalNormalizedPosition= 0f;
            }
        }

        // Populate Favorite Deck List
        if( m_pUGUIFavoriteDeckListView != null ) {
            // The two lists are shown one at a time: the editor on the local profile and the large
            // read-only list when visiting.
            m_pUGUIFavoriteDeckListView.gameObject.SetActive( !IsVisiting() );
        }
        
        // Big Deck view
        if( m_pDeckListView != null ) {
            m_pDeckListView.gameObject.SetActive( IsVisiting() );
        }
    }

    /// <summary>
    /// A click on the local profile only logs. On a visited profile it opens the deck in a
    /// view-only deck edit state.
    /// </summary>
    private void OnClickDeck( Deck pDeck) {

        Debug.Log( "onclick deck: " + pDeck );

        // Exit if no deck
        if( pDeck == null ) {
            return;
        }

        if( IsVisiting() ) {
            // Send the deck
            int     iDeckCount= pDeck.Cards.Count + ( pDeck.Wishlist == null ? 0 : pDeck.Wishlist.Count );

            // Every edit, rename, select and save-exit permission is off, and the visited profile
            // travels with the deck.
            _mainMenuEventDispatcher.Parameter =
                new DeckEditStateParameters()
            {
                Deck= pDeck,
                CanEditDeck= false,
                CanRename= false,
                InitialState= DeckEditController.EditState.ViewDeck,
                ExitOnSave= false,
                CanSelect= false,
                UserProfile= GetUserProfile(),
                ShowInFrontierCamera= true
            };
            // The "Show Deck" lock is taken only if it isn't already held, so repeated clicks
            // don't stack locks.
            if( !UGUIUtility.IsInputLocked( "Show Deck" ) ) {
                UGUIUtility.InputLock( "Show Deck" );
            }
            // The parameter must be set before this event fires, because the deck edit state reads
            // it from the dispatcher.
            _mainMenuEventDispatcher.TriggerEvent( MainMenuEvents.DeckEdit );
        }
        else {
            Debug.Log( "todo: Edit Favorite decks" );
        }
    }
#endregion

#region Event Handlers
    /// <summary>
    /// Closing goes through the profile event dispatcher; the controller doesn't hide itself.
    /// </summary>
    public void OnClosePlayerProfile() {
        _playerProfileEventDispatcher.TriggerEvent( PlayerProfileEvents.Close );
    }

    /// <summary>
    /// Avatar and title changes open their selection screens through application-wide events.
    /// </summary>
    public void OnClickChangeAvatar() {
        ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent( PRIDEREN.Events.ApplicationEvents.OpenSelectYourAvatar );
    }

    public void OnClickChangeTitle() {
        ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent( PRIDEREN.Events.ApplicationEvents.OpenSelectYourTitle );
    }

    public void OnClickClose() {
        OnClosePlayerProfile();
    }
#endregion
}
