/*
 * Runs the guild screen. Public methods are called from the views, check user input held in
 * Context, and start network coroutines through GuildsNetworkDispatcher. The success and failure
 * callbacks write the returned guild into the user profile, refresh the affected views and show
 * popups. State shared between calls is kept in the Showing/Popup flags (set before each
 * UpdateView call), in the cached search results, and in m_pPlayerBeingUpdated. That object
 * carries the target of a kick or a leadership change through the confirmation popup to its
 * callbacks. Most callbacks end with GetPlayerGuildData, so the profile's guild is fetched again
 * from the server.
 */
using Lorrorio.Core;
using Lorrorio.Localization;
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.Guilds;
using PRIDEREN.Service;
using PRIDEREN.View;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GuildController : MonoBehaviour
{
    #region Constants

    /// <summary>
    /// Indices of the main tabs. They are passed to MainPanelTabView.SetSelectedTab and matched in
    /// MainGuildViewTabChange.
    /// </summary>
    public const int kYourGuildTabIndex = 0;
    public const int kTopGuildsTabIndex = 1;
    public const int kSearchTabIndex = 2;

    /// <summary>
    /// Indices of the sub-tabs inside SearchView.TabView, compared against its selected tab.
    /// </summary>
    public const int kRandomSearchTabIndex = 0;
    public const int kByNameSearchTabIndex = 1;

    #endregion

    #region References

    [Header("Guilds")]
    public GuildsContext Context;

    [Header("Views")]
    public GuildTopView TopView = null;
    public GuildCreateView CreateGuildView = null;
    public GuildYourGuildView YourGuildView = null;
    public GuildTopGuildsView TopGuildsView = null;
    public GuildPopupView PopupView = null;
    public GuildSearchView SearchView = null;
    public GuildProfileView ProfileView = null;
    public GuildBottomPanelView BottomPanelView = null;

	/// <summary>
	/// Holds the pending kick or leader change. It is filled before the confirmation popup, read by
	/// the Do* methods and their callbacks, and cleared after success or when the failure popup is
	/// dismissed. There is only one instance, so a second request made before the first callback
	/// arrives overwrites the target and the strings.
	/// </summary>
	private UpdatingPlayerData m_pPlayerBeingUpdated						= new UpdatingPlayerData();

    private GuildViewBase[]            _views;
    /// <summary>
    /// Built lazily on first access. The view references are captured at that moment, and this
    /// order is the order in which UpdateViews refreshes them.
    /// </summary>
    private GuildViewBase[]            Views
    {
        get
        {
            return _views ?? (_views = new GuildViewBase[] {
            	TopView, 
            	CreateGuildView, 
            	YourGuildView, 
            	TopGuildsView, 
            	PopupView, 
            	SearchView, 
            	ProfileView,
                BottomPanelView
            });
        }
    }

    private UGUITabView _mainPanelTabView;
    public UGUITabView MainPanelTabView
    {
        get
        {
            // The component is looked up on TopView.TabObject once and then cached. The check uses
            // Unity's overloaded null comparison.
            if (_mainPanelTabView == null)
            {
                _mainPanelTabView = TopView.TabObject.GetComponent<UGUITabView>();
            }
            return _mainPanelTabView;
        }
    }

    #endregion

    #region Accessors

    public string PlayerName
    {
        get
        {
            return ApplicationContextProxy.UserProfile.Username;
        }
    }

    public int PlayerId
    {
        get
        {
            // int.Parse throws a FormatException if ProfileId is not a decimal integer.
            return int.Parse(ApplicationContextProxy.UserProfile.ProfileId);
        }
    }

    public Guild PlayerGuild
    {
        get
        {
            return ApplicationContextProxy.UserProfile.PlayerGuild;
        }
    }

    public bool PlayerIsInGuild
    {
        get
        {
            return (PlayerGuild != null);
        }
    }

    public bool PlayerIsGuildLeader
    {
        get
        {
            // Needs the player's id to be among Members. If it is not, Find returns null and
            // reading Role throws.
            return PlayerIsInGuild && PlayerGuild.Members.Find(member => member.Id == PlayerId).Role == GuildRole.leader;
        }
    }

    public bool IsLoaded { get; private set; }

    public bool ShowingGuildManagementScreen { get; private set; }

    public bool ShowingGuildProfileScreen { get; private set; }

    public bool ShowingPopupScreen { get; private set; }
    
    public bool PlayerWantsToLeaveGuild { get; private set; }

    public bool PopupNeedsConfirmation { get; private set; }

    public bool PopupNeedsDismiss { get; private set; }

    private string PlayerBeingKicked { get; set; }

    public Guild LastGuildSearchResult { get; private set; }

    public List<Guild> LastByNameSearchResult { get; private set; }

    public List<Guild> LastRandomSearchResult { get; private set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Sets IsLoaded, hands the profile's guild to YourGuildView, starts the icon loads and
    /// refreshes every view. Awake and OnDestroy reset IsLoaded to false.
    /// </summary>
    public void Initialize()
    {
        IsLoaded = true;
        YourGuildView.PlayerGuild = PlayerGuild;
        PreloadIcons();
        UpdateViews();
    }

    /// <summary>
    /// Creates one Texture2DRequest for each icon in the icon database, using the icon path as the
    /// first argument and the path prefixed with Constants.kIconsSubPath as the second. The request
    /// objects are not kept.
    /// </summary>
    void PreloadIcons()
    {
        IGuildIconDatabase db = ApplicationContextProxy.StaticDatabaseLocator.Get<IGuildIconDatabase>();
        var icons = db.GetIcons().Select(item => item.GetComponent<GuildIconData>()).ToList();
        for (int i = 0; i < icons.Count; i++)
        {
            new ArtManager.Texture2DRequest(icons[i].IconPath, Constants.kIconsSubPath + icons[i].IconPath, true, null);
        }
    }
    
    #region Guild Management

    #region Guild Creation/Edition

    /// <summary>
    /// Differs from ShowGuildEditingGuild only in the final ResetFields call. Creation starts from
    /// empty inputs, while editing keeps whatever the fields already hold.
    /// </summary>
    public void ShowGuildCreationPanel()
    {
        ShowingGuildManagementScreen = true;
        TopView.UpdateView();
        BottomPanelView.UpdateView();
        CreateGuildView.UpdateView();
        CreateGuildView.ResetFields();
    }

    public void ShowGuildEditingGuild()
    {
        ShowingGuildManagementScreen = true;
        TopView.UpdateView();
        BottomPanelView.UpdateView();
        CreateGuildView.UpdateView();
    }

    public void HideGuildCreationOrEditPanel()
    {
        ShowingGuildManagementScreen = false;
        TopView.UpdateView();
        BottomPanelView.UpdateView();
        CreateGuildView.UpdateView();
    }

    #endregion

    #region Guild Leave

    public void ShowLeaveGuildPanel()
    {
        // LeaveGuild is passed as the confirm callback. It runs after ClosePopup, because
        // ShowConfirmationPopup adds ClosePopup first.
        ShowConfirmationPopup("Guilds_WantToLeaveTitle", string.Empty, "Guilds_WantToLeave", PlayerGuild.Name, LeaveGuild);
    }

    private void LeaveGuild()
    {
        StartCoroutine(GuildsNetworkDispatcher.LeaveGuild(PlayerGuild.Id, OnLeavingGuildSuccess, OnLeavingGuildFailure));
    }

    #endregion

    #region Kick Player

    /// <summary>
    /// Looks up the member's name by id. An id that is not in Members makes Find return null, and
    /// reading Name then throws. The success keys become the chat message and popup texts used in
    /// OnMemberUpdateSuccess.
    /// </summary>
    public void KickPlayer(int playerToKickId)
    {
		m_pPlayerBeingUpdated.m_iId = playerToKickId;
		m_pPlayerBeingUpdated.m_sName = PlayerGuild.Members.Find(m => m.Id == m_pPlayerBeingUpdated.m_iId).Name;
		m_pPlayerBeingUpdated.SetStringsSuccess("GameChat_Guild_Kick", "Guilds_Congratulations", "Guilds_YouKickedPlayer");
		m_pPlayerBeingUpdated.SetStringsFailed("Guilds_CannotKickPlayer");

        ShowConfirmationPopup("Guilds_PlayerWillBeKickedTitle", string.Empty, "Guilds_PlayerWillBeKicked", m_pPlayerBeingUpdated.m_sName, DoKickPlayer);
    }

    private void DoKickPlayer()
    {
        StartCoroutine(GuildsNetworkDispatcher.KickPlayer(PlayerGuild.Id, m_pPlayerBeingUpdated.m_iId, OnKickingMemberSuccess, OnKickingMemberFailure));
    }

    #endregion

	#region Change Leader

	public void ChangeLeader(int iPlayerId)
	{
		m_pPlayerBeingUpdated.m_iId = iPlayerId;
		m_pPlayerBeingUpdated.m_sName = PlayerGuild.Members.Find(m => m.Id == m_pPlayerBeingUpdated.m_iId).Name;
		m_pPlayerBeingUpdated.SetStringsSuccess("Guilds_LeadershipChanged", "Guilds_Congratulations", "Guilds_YouPromotedPlayer");
		m_pPlayerBeingUpdated.SetStringsFailed("Guilds_CannotUpdatePlayer");
		// Adds the localized leader role name as an extra parameter, so GetParameters returns
		// [member name, role name] for the chat message and the success popup.
		m_pPlayerBeingUpdated.SetExtraParameters(GetRoleName(GuildRole.leader));

		ShowConfirmationPopup("Guilds_PlayerWillBePromotedTitle", string.Empty, "Guilds_PlayerWillBePromoted", m_pPlayerBeingUpdated.m_sName, DoChangeLeader);
	}

	private void DoChangeLeader()
	{
		// Shares the kick failure callback. For codes 400, 401 and 409 that callback shows
		// m_sFailedDescription, which here is "Guilds_CannotUpdatePlayer".
		StartCoroutine(GuildsNetworkDispatcher.ModifyGuildLeaderRequest(PlayerGuild.Id, m_pPlayerBeingUpdated.m_iId, OnMemberRoleChangeSuccess, OnKickingMemberFailure));
	}

	#endregion

    #region Create new Guild

    public void CreateGuild()
    {
        string guildName = Context.GuildNameUserInput;

        // Accepts names of 6 to 12 characters inclusive. For example, a 7-character name passes
        // and a 3-character or 13-character name is rejected. The loop below then rejects any
        // character that is not a letter or digit, such as a space or a hyphen;
        // char.IsLetterOrDigit also accepts non-Latin letters.
        if (string.IsNullOrEmpty(guildName) || guildName.Length < 6 || guildName.Length > 12)
        {
            ShowInfoPopup("Guilds_InvalidGuildName", "Guilds_InvalidNameLength");
            return;
        }

        foreach (var letter in guildName)
			if (!char.IsLetterOrDigit(letter))
			{
				ShowInfoPopup("Guilds_InvalidGuildName", "Guilds_InvalidCharacters");
				return;
			}				

        StartCoroutine(GuildsNetworkDispatcher.CreateGuild(guildName, Context.GuildVisibilityUserInput, Context.GuildIconUserInput, OnCreatedGuildSuccess, OnCreatedGuildFailure));
    }

    #endregion

    #region Modify Guild

    public void ModifyGuild()
    {
        string guildName = Context.GuildNameUserInput;
        
        if (string.IsNullOrEmpty(guildName) || guildName.Length < 6 || guildName.Length > 12)
        {
            // The four-argument overload with empty format strings produces the same popup as the
            // two-argument form used in CreateGuild.
            ShowInfoPopup("Guilds_InvalidGuildName", string.Empty, "Guilds_InvalidNameLength", string.Empty);
            return;
        }
        
        foreach (var letter in guildName)
            if (!char.IsLetterOrDigit(letter))
            {
                ShowInfoPopup("Guilds_InvalidGuildName", string.Empty, "Guilds_InvalidCharacters", string.Empty);
                return;
            } 

        // Rejects only when both conditions hold: not enough hard currency and no edit token. For
        // example, with currency 50, cost 100 and a token in the collection, the request still
        // goes ahead.
        if (Context.CurrentPlayerHardCurrency < Context.GuildModificationCost && !ApplicationContextProxy.UserProfile.Collection.ContainsEditGuildToken())
        {
            ShowInfoPopup("Guilds_Sorry", string.Empty, "Guilds_NotEnoughCurrency", string.Empty);
            return;
        }
        
		// Sends only the id, name, visibility and icon. Members are not set on this object; the
		// returned guild replaces the profile's guild on success.
		Guild guild = new Guild()
		{
			Id = PlayerGuild.Id,
			Name = guildName,
			IsPrivate = Context.GuildVisibilityUserInput,
			IconId = Context.GuildIconUserInput,
		};

        StartCoroutine(GuildsNetworkDispatcher.ModifyGuild(guild, Context.EditGuildTokenProduct, OnGuildModifiedSuccess, OnGuildModifiedFailure));
    }

    #endregion

    #endregion

    #region Searches

    #region Get Guild Data

    public void GetPlayerGuildData()
    {
        StartCoroutine(GuildsNetworkDispatcher.GetPlayerGuild(OnGetPlayerGuildSuccess, OnGetPlayerGuildFailure, true));
    }

    public void GetTopGuilds()
    {
        StartCoroutine(GuildsNetworkDispatcher.GetGuildGlobalLeaderboard(OnGetGuildGlobalLeaderboardSuccess, OnGetGuildGlobalLeaderboardFailure));
    }

    #endregion

    #region Search Guild 

    public void GetRandomGuilds()
    {
        StartCoroutine(GuildsNetworkDispatcher.GetRandomGuilds(0, OnGetRandomGuildsSuccess, OnGetRandomGuildsFailure));
    }

    public void GetGuildsByName()
    {
        string searchName = Context.SearchNameUserInput;
		// The search text has no length bounds, but an empty text or any character that is not a
		// letter or digit is refused before any request is made.
		if (string.IsNullOrEmpty(searchName))
		{
			ShowInfoPopup("Guilds_Sorry", "Guilds_WrongSearchName");
			return;
		}

		foreach (var letter in searchName)
			if (!char.IsLetterOrDigit(letter))
			{
				ShowInfoPopup("Guilds_Sorry", "Guilds_WrongSearchName");
				return;
			}

        StartCoroutine(GuildsNetworkDispatcher.GetGuildsByName(searchName, OnGetGuildsByNameSuccess, OnGetGuildsByNameFailure));
    }

    #endregion

    #region Join Guild

    public void JoinGuild()
    {
        StartCoroutine(GuildsNetworkDispatcher.JoinGuild(Context.JoinGuildIdUserInput, OnPlayerJoinedSuccess, OnPlayerJoinedFailure));
    }    

    #endregion

    #endregion

    #region Change Views

    public void JumpToSearchScreen()
    {
        MainPanelTabView.SetSelectedTab(kSearchTabIndex, false);
    }

    public void ShowGuildProfile(Guild guild)
    {
        // A null guild leaves every flag and view untouched.
        if (guild == null)
            return;
        
        ShowingGuildProfileScreen               = true;
        ProfileView.CurrentlyShownGuild         = guild;
        TopView.UpdateView();
        BottomPanelView.UpdateView();
        ProfileView.UpdateView();
    }

    public void HideGuildProfile()
    {
        ShowingGuildProfileScreen               = false;
        TopView.UpdateView();
        BottomPanelView.UpdateView();
        ProfileView.UpdateView();
    }

    /// <summary>
    /// On the search tab, random guilds are fetched only when the cached list is null or empty.
    /// Returning to the tab therefore keeps earlier results, and a failed fetch (which stores null)
    /// triggers a new fetch next time. The by-name sub-tab never fetches here.
    /// </summary>
    public void MainGuildViewTabChange(int tab)
    {
        switch (tab)
        {
            case kYourGuildTabIndex:        
                YourGuildView.ViewController.SetCurrentIndex(0);
                YourGuildView.UpdateView();
                break;

            case kTopGuildsTabIndex:
                TopGuildsView.UpdateView();
                break;

            case kSearchTabIndex:

                if (SearchView.TabView.GetSelectedTab() == kRandomSearchTabIndex)
                {
                    if (LastRandomSearchResult == null || LastRandomSearchResult.Count == 0)
                    {
                        GetRandomGuilds();
                    }
                }

                SearchView.UpdateView();
                break;
        }

        TopView.UpdateView();
        BottomPanelView.UpdateView();
    }

    /// <summary>
    /// Waits one frame with yield return null before selecting the tab.
    /// </summary>
    private IEnumerator SetSelected(UGUITabView view, int tab, bool immediate)
    {
        yield return null;
        view.SetSelectedTab(tab, immediate);
    }

    #endregion

    #region Intermediate Views

    /// <summary>
    /// Clears both popup modes, whichever kind of popup was open, then refreshes the views that
    /// depend on them.
    /// </summary>
    public void ClosePopup()
    {
        ShowingPopupScreen      = false;
        PopupNeedsDismiss       = false;
        PopupNeedsConfirmation  = false;

        TopView.UpdateView();
        BottomPanelView.UpdateView();
        PopupView.UpdateView();
    }

    #endregion

    #region Other Methods

    /// <summary>
    /// Brings the cached search results up to date with a guild the server just returned. For each
    /// list, the matching entry is replaced and the list is pushed back into SearchView.
    /// </summary>
    private void UpdateLastSearches(Guild guild)
    {
        UpdateSearchData(LastGuildSearchResult, guild);
        UpdateSearchData(LastByNameSearchResult, guild, item => { SearchView.CurrentByNameGuilds = LastByNameSearchResult; });
        UpdateSearchData(LastRandomSearchResult, guild, item => { SearchView.CurrentRandomGuilds = LastRandomSearchResult; });
    }

    /// <summary>
    /// Does nothing when searchedGuild is null. Otherwise it invokes callback with the new guild
    /// only when the ids match.
    /// </summary>
    private void UpdateSearchData(Guild searchedGuild, Guild guild, Action<Guild> callback = null)
    {
        if (searchedGuild == null)
            return;

        if (searchedGuild.Id == guild.Id)
        {
            searchedGuild   = guild;
            if (callback != null)
                callback(searchedGuild);
        }
    }

    /// <summary>
    /// Acts only if the guild's id is already in the list. It then replaces that entry and prunes
    /// the whole list, not just the updated entry.
    /// </summary>
    private void UpdateSearchData(List<Guild> list, Guild guild, Action<List<Guild>> callback = null)
    {
        if (list == null)
            return;

        var index = list.FindIndex(item => item.Id == guild.Id);

        if (index >= 0)
        {
            list[index] = guild;

            // Removes every guild with zero members or with exactly
            // GuildsContext.GuildMaxNumberOfPlayers members. For example, with [A(5), B(max)],
            // updating A also drops B. Because the list is changed in place, the SearchView
            // property is reassigned with the same reference.
            list.RemoveAll(g => g.Members.Count == 0 || g.Members.Count == GuildsContext.GuildMaxNumberOfPlayers);

            if (callback != null)
                callback(list);
        }
    }

    public void UpdateViews()
    {
        foreach (var view in Views)
            view.UpdateView();
    }

	/// <summary>
	/// Demotes the player locally, matching by name rather than by id; no request is sent. If the
	/// name does not match a member, Find returns null and setting Role throws.
	/// </summary>
	public void SwitchPlayerToNonLeader()
	{
		if(PlayerIsGuildLeader)
		{
			PlayerGuild.Members.Find(m => m.Name == PlayerName).Role = GuildRole.member;
			YourGuildView.PlayerGuild = PlayerGuild;
			UpdateViews();
		}
	}

    /// <summary>
    /// Builds a local guild with no network call. If the profile has no guild, a new one is created
    /// with the player as the only member.
    /// </summary>
    public void PopulateGuildWithMeAsLeader()
    {
        if (PlayerGuild == null)
        {
            ApplicationContextProxy.UserProfile.SetPlayerGuild(new Guild());
            PlayerGuild.Members = new List<GuildMember>();
            PlayerGuild.Members.Add(new GuildMember()
            {
                Id = PlayerId,
                Name = PlayerName,
                Role = GuildRole.leader,
                Score = 100
            });
        }

        // Pads Members with placeholder entries (Id -1) until there are 20. A guild that already
        // has 20 or more members is left as it is.
        while (PlayerGuild.Members.Count < 20)
        {
            PlayerGuild.Members.Add(new GuildMember()
            {
                Id = -1,
                Name = "asdkjasdh",
                Role = GuildRole.member,
                Score = 50,
            });
        }

        foreach (var member in PlayerGuild.Members)
        {
            // Gives the leader role to every member whose id equals PlayerId and the member role
            // to all others, so the placeholders always end up as members.
            member.Role = member.Id == PlayerId ? GuildRole.leader : GuildRole.member;
        }

        YourGuildView.PlayerGuild = PlayerGuild;
    }

    #endregion

    #endregion

    #region Network Callbacks

    #region Create new Guild

    private void OnCreatedGuildSuccess(CreateGuildResponse response)
    {
        MixpanelManager.Instance.TrackPurchaseProduct("Guild_Created", 0, 0, 0, 0, null);

        ApplicationContextProxy.UserProfile.SetPlayerGuild(response.Guild);

        MixpanelManager.Instance.TrackGuildStatus(response.Guild.Id, true);

        ShowingGuildManagementScreen = false;
        // The tab switch comes before the views are refreshed, and ShowingGuildManagementScreen is
        // cleared first, so the refresh shows the new guild rather than the creation panel.
        MainPanelTabView.SetSelectedTab(kYourGuildTabIndex, false);
        YourGuildView.PlayerGuild = PlayerGuild;
        YourGuildView.UpdateView();
        BottomPanelView.UpdateView();
        ShowInfoPopup("Guilds_Congratulations", "Guilds_Created");
    }

    private void OnCreatedGuildFailure(int errorStatusCode)
    {
        string message = string.Empty;
        bool showMessage = true;

        // Code 406 maps to an invalid name and 409 to a name already taken. Any other code
        // refreshes the views without a popup.
        if (errorStatusCode == 406)
            message = "Guilds_InvalidName";
        else if (errorStatusCode == 409)
            message = "Guilds_NameUnavailable";
        else
            showMessage = false;

        YourGuildView.PlayerGuild = PlayerGuild;
        YourGuildView.UpdateView();
        BottomPanelView.UpdateView();
        if (showMessage)
			ShowInfoPopup("Guilds_Sorry", message);
    }


    #endregion

    #region Leave Guild

    private void OnLeavingGuildSuccess(LeaveGuildResponse response)
    {
        // The profile's guild is cleared first, so PlayerGuild is null for every refresh below.
        ApplicationContextProxy.UserProfile.SetPlayerGuild(null);

        CreateGuildView.ResetFields();
        MainPanelTabView.SetSelectedTab(kYourGuildTabIndex, true);
        HideGuildCreationOrEditPanel();

        // Resets the chat controller's guild-check timer to zero and posts the left-guild system
        // message with the player's name.
        GameChatController.Instance.TimerToNextGuildCheck = 0;
        GameChatController.Instance.PostSystemMessage("GameChat_Guild_Left", PlayerName, false, false);

        MixpanelManager.Instance.TrackGuildStatus(0, false);
            
        // response.Guild is the guild that was left. Its cached search entries are replaced, which
        // also runs the prune of empty or full guilds.
        UpdateLastSearches(response.Guild);
        YourGuildView.PlayerGuild = PlayerGuild;
        YourGuildView.UpdateView();
        BottomPanelView.UpdateView();
        ShowInfoPopup("Guilds_Congratulations", string.Empty, "Guilds_YouLeftYourGuild", response.Guild.Name);
    }

    private void OnLeavingGuildFailure(int errorStatusCode)
    {
        YourGuildView.PlayerGuild = PlayerGuild;
        YourGuildView.UpdateView();
        BottomPanelView.UpdateView();
        // Shows a popup only for codes 400 and 401, using the not-in-guild text. Other codes only
        // refresh the views.
        if (errorStatusCode == 400 || errorStatusCode == 401)
            ShowInfoPopup("Guilds_Sorry", (errorStatusCode == 400 || errorStatusCode == 401) ? "Guilds_CannotLeaveNotInGuild" : "Guilds_UnknownError");
    }

    #endregion

    #region Kick Player

    private void OnKickingMemberSuccess(LeaveGuildResponse response)
    {
        OnMemberUpdateSuccess(response.Guild);
    }

    /// <summary>
    /// Handles failures of both kick and leader change. Codes 400, 401 and 409 show the stored
    /// failure key formatted with the member name, 412 shows the not-leader text, and other codes
    /// show nothing. Dismissing the popup clears m_pPlayerBeingUpdated; without a popup the data
    /// stays until the next request overwrites it.
    /// </summary>
    private void OnKickingMemberFailure(int errorStatusCode)
    {
        string message = string.Empty;
        string name = string.Empty;
        bool showMessage = true;

        if (errorStatusCode == 400 || errorStatusCode == 401)
        {
			message = m_pPlayerBeingUpdated.m_sFailedDescription;
			name = m_pPlayerBeingUpdated.m_sName;
        }
        else if (errorStatusCode == 409)
        {
			message = m_pPlayerBeingUpdated.m_sFailedDescription;
			name = m_pPlayerBeingUpdated.m_sName;
        }
        else if (errorStatusCode == 412)
        {
			message = "Guilds_YouAreNotTheLeader";
        }
        else
            showMessage = false;

        YourGuildView.PlayerGuild = PlayerGuild;
        YourGuildView.UpdateView();
        BottomPanelView.UpdateView();

        if (showMessage)
            ShowInfoPopup("Guilds_Sorry", string.Empty, message, name, () => { m_pPlayerBeingUpdated.Clear(); });

        GetPlayerGuildData();
    }

	#endregion

	#region Change Leader

	private void OnMemberRoleChangeSuccess(ModifyGuildResponse response)
	{
		OnMemberUpdateSuccess(response.Guild);
	}

	#endregion

	#region MemberUpdated

	/// <summary>
	/// Shared success path for kick and leader change. The step order matters: every field of
	/// m_pPlayerBeingUpdated is read for the chat message and the popup before Clear runs. After
	/// Clear, GetParameters would return only [""].
	/// </summary>
	private void OnMemberUpdateSuccess(Guild pGuild)
	{
		ApplicationContextProxy.UserProfile.SetPlayerGuild(pGuild);

		UpdateLastSearches(pGuild);
		YourGuildView.PlayerGuild = PlayerGuild;
		YourGuildView.UpdateView();
		BottomPanelView.UpdateView();

		if(!string.IsNullOrEmpty(m_pPlayerBeingUpdated.m_sSystemMessage))
		{
			GameChatController.Instance.PostSystemMessage(m_pPlayerBeingUpdated.m_sSystemMessage, m_pPlayerBeingUpdated.GetParameters(), true, false);
		}

		// Compares the id as a string with ProfileId. For example, id 7 matches "7" but not "07".
		if (m_pPlayerBeingUpdated.m_iId.ToString() == ApplicationContextProxy.UserProfile.ProfileId)
		{
			GameChatController.Instance.ClearMessages();
		}

		ShowInfoPopup(m_pPlayerBeingUpdated.m_sSuccessPopupTitle, string.Empty, m_pPlayerBeingUpdated.m_sSuccessPopupDescription, m_pPlayerBeingUpdated.GetParameters());
		m_pPlayerBeingUpdated.Clear();
		GetPlayerGuildData();
	}

	#endregion

    #region Join Guild

    /// <summary>
    /// Stores the joined guild, shows it in the profile view, updates the cached searches, closes
    /// the management and profile screens, and switches to the your-guild tab. It then starts two
    /// requests: a new random list and the player's guild.
    /// </summary>
    private void OnPlayerJoinedSuccess(JoinGuildResponse response)
    {
        ApplicationContextProxy.UserProfile.SetPlayerGuild(response.Guild);

        ProfileView.CurrentlyShownGuild = PlayerGuild;

        MixpanelManager.Instance.TrackGuildStatus(response.Guild.Id, true);

        UpdateLastSearches(PlayerGuild);

        ShowingGuildManagementScreen = false;
        ShowingGuildProfileScreen = false;
        MainPanelTabView.SetSelectedTab(kYourGuildTabIndex, false);
        StartCoroutine(GameChatController.Instance.CheckGuildAndPost("GameChat_Guild_Join", PlayerName));
        YourGuildView.PlayerGuild = PlayerGuild;
        YourGuildView.UpdateView();
        BottomPanelView.UpdateView();
        GetRandomGuilds();
        ShowInfoPopup("Guilds_Congratulations", string.Empty, "Guilds_JoinedGuild", PlayerGuild.Name);
        GetPlayerGuildData();
    }

    private void OnPlayerJoinedFailure(int errorStatusCode)
    {
        YourGuildView.PlayerGuild = PlayerGuild;
        YourGuildView.UpdateView();
        BottomPanelView.UpdateView();
        // Code 412 (full guild) sends the player back to the random search sub-tab with a fresh
        // list and closes the profile screen before the popup. Any other code shows no popup.
        if (errorStatusCode == 412)
        {
            JumpToSearchScreen();
            GetRandomGuilds();
            SearchView.TabView.SetSelectedTab(kRandomSearchTabIndex, false);
            ShowingGuildProfileScreen = false;
            ShowInfoPopup("Guilds_Sorry", (errorStatusCode == 412) ? "Guilds_Full" : "Guilds_CannotJoinGuild");
        }
        
        GetPlayerGuildData();
    }

    #endregion

    #region Get Guild Response

    /// <summary>
    /// Any failure to fetch the player's guild is treated as having no guild: the profile's guild
    /// is set to null and the views are refreshed.
    /// </summary>
    private void OnGetPlayerGuildSuccess(GetPlayerGuildResponse response)
    {
        ApplicationContextProxy.UserProfile.SetPlayerGuild(response.Guild);
        YourGuildView.PlayerGuild = PlayerGuild;
        YourGuildView.UpdateView();
        BottomPanelView.UpdateView();
    }

    private void OnGetPlayerGuildFailure(int errorStatusCode)
    {
        ApplicationContextProxy.UserProfile.SetPlayerGuild(null);
        YourGuildView.PlayerGuild = PlayerGuild;
        YourGuildView.UpdateView();
        BottomPanelView.UpdateView();
    }

    /// <summary>
    /// Stores a single-guild result, or null on failure, and fetches the player's guild again.
    /// </summary>
    private void OnGetGuildSuccess(GetGuildDataResponse response)
    {
        LastGuildSearchResult = response.Guild;
        GetPlayerGuildData();
    }

    private void OnGetGuildFailure(int errorStatusCode)
    {
        LastGuildSearchResult = null;
        GetPlayerGuildData();
    }

    #endregion

    #region Search Request

    /// <summary>
    /// The list is cached and handed to SearchView. On failure the null that is stored makes
    /// MainGuildViewTabChange fetch again.
    /// </summary>
    private void OnGetRandomGuildsSuccess(SearchGuildsResponse response)
    {
        LastRandomSearchResult  = response.Guilds;
        SearchView.CurrentRandomGuilds = LastRandomSearchResult;
        GetPlayerGuildData();
    }

    private void OnGetRandomGuildsFailure(int errorStatusCode)
    {
        LastRandomSearchResult  = null;
        SearchView.CurrentRandomGuilds = LastRandomSearchResult;
        GetPlayerGuildData();
    }

    private void OnGetGuildsByNameSuccess(SearchGuildsResponse response)
    {
        LastByNameSearchResult = response.Guilds;
        SearchView.CurrentByNameGuilds = LastByNameSearchResult;
        GetPlayerGuildData();
    }

    private void OnGetGuildsByNameFailure(int errorStatusCode)
    {
        LastByNameSearchResult  = null;
        SearchView.CurrentByNameGuilds = LastByNameSearchResult;
        GetPlayerGuildData();
    }

    /// <summary>
    /// OnRefresh is called only on success. On failure the leaderboard is cleared without a refresh
    /// call.
    /// </summary>
    private void OnGetGuildGlobalLeaderboardSuccess(ServerUserLeaderboard response)
    {
        TopGuildsView.Leaderboards = response;
        TopGuildsView.OnRefresh();
        GetPlayerGuildData();
    }

    private void OnGetGuildGlobalLeaderboardFailure(int errorStatusCode)
    {
        TopGuildsView.Leaderboards = null;
        GetPlayerGuildData();
    }

    #endregion

    #region Editing Guild

    private void OnGuildModifiedSuccess(ModifyGuildResponse response)
    {
        MixpanelManager.Instance.TrackPurchaseProduct("Guild_Modified", 0, 0, 0, 0, null);

        ApplicationContextProxy.UserProfile.SetPlayerGuild(response.Guild);

        UpdateLastSearches(PlayerGuild);
        // The popup is opened before the tab switch and the view refreshes, so those refreshes run
        // with ShowingPopupScreen already true.
        ShowInfoPopup("Guilds_Congratulations", "Guilds_Modified");

        ShowingGuildManagementScreen = false;
        MainPanelTabView.SetSelectedTab(kYourGuildTabIndex, false);
        TopView.UpdateView();
        BottomPanelView.UpdateView();
        YourGuildView.PlayerGuild = PlayerGuild;
        YourGuildView.UpdateView();
        BottomPanelView.UpdateView();
    }

    private void OnGuildModifiedFailure(int errorStatusCode)
    {
        string message = string.Empty;
        bool    sendMessage = true;

        // Code 402 maps to insufficient currency, 406 to an invalid name and 409 to a name already
        // taken. UpdatePrice below runs for every code.
        if (errorStatusCode == 402)
            message = "Guilds_InsufficientCurrency";
        else if (errorStatusCode == 406)
            message = "Guilds_InvalidName";
        else if (errorStatusCode == 409)
            message = "Guilds_NameUnavailable";
        else    
            sendMessage = false;

        YourGuildView.PlayerGuild = PlayerGuild;
        YourGuildView.UpdateView();
        CreateGuildView.UpdatePrice();
        BottomPanelView.UpdateView();
        if (sendMessage)
            ShowInfoPopup("Guilds_Sorry", message);
    }

    #endregion

    #endregion

    #region Popup

    /// <summary>
    /// Overloads chain down to the array form. For example, ShowInfoPopup("Guilds_Sorry",
    /// "Guilds_Full") becomes title "Guilds_Sorry", formatTitle "", main text "Guilds_Full" and
    /// format arguments [""].
    /// </summary>
    public void ShowInfoPopup(string title, string mainText, UnityEngine.Events.UnityAction onClick = null)
    {
        ShowInfoPopup(title, string.Empty, mainText, string.Empty, onClick);
    }

    public void ShowInfoPopup(string title, string formatTitle, string mainText, string formatMainText, UnityEngine.Events.UnityAction onClick = null)
    {
        ShowInfoPopup(title, formatTitle, mainText, new string[] { formatMainText }, onClick);
    }

    public void ShowInfoPopup(string title, string formatTitle, string mainText, string[] formatMainText, UnityEngine.Events.UnityAction onClick = null)
    {
        ShowingPopupScreen      = true;
        PopupNeedsDismiss       = true;

        SetPopupTexts(title, formatTitle, mainText, formatMainText);

        // Old listeners are removed first so callbacks from a previous popup cannot fire.
        // ClosePopup is added before onClick, so the popup flags are already reset when onClick
        // runs.
        ClearButtonsCallback(PopupView.OkButton);
        SetButtonCallback(PopupView.OkButton, ClosePopup, true);
        SetButtonCallback(PopupView.OkButton, onClick, true);

        TopView.UpdateView();
        BottomPanelView.UpdateView();
        PopupView.UpdateView();
    }

	public void ShowConfirmationPopup(string title, string mainText, UnityEngine.Events.UnityAction onClickConfirm = null, UnityEngine.Events.UnityAction onClickCancel = null)
	{
		ShowConfirmationPopup(title, string.Empty, mainText, string.Empty, onClickConfirm, onClickCancel);
	}

    /// <summary>
    /// Both buttons close the popup before their own callback runs. For example, confirming a kick
    /// clears the popup flags and then calls DoKickPlayer.
    /// </summary>
    public void ShowConfirmationPopup(string title, string formatTitle, string mainText, string formatMainText, UnityEngine.Events.UnityAction onClickConfirm = null, UnityEngine.Events.UnityAction onClickCancel = null)
    {
        ShowingPopupScreen      = true;
        PopupNeedsConfirmation  = true;

        SetPopupTexts(title, formatTitle, mainText, formatMainText);

        ClearButtonsCallback(PopupView.ConfirmButton, PopupView.CancelButton);
        SetButtonCallback(PopupView.ConfirmButton, ClosePopup, true);
        SetButtonCallback(PopupView.ConfirmButton, onClickConfirm, true);
        SetButtonCallback(PopupView.CancelButton, ClosePopup, true);
        SetButtonCallback(PopupView.CancelButton, onClickCancel, true);

        TopView.UpdateView();
        BottomPanelView.UpdateView();
        PopupView.UpdateView();
    }
    
    /// <summary>
    /// Because formatMainText is a params array, callers can pass an array or single strings.
    /// </summary>
    private void SetPopupTexts(string title, string formatTitle, string mainText, params string[] formatMainText)
    {
        PopupView.SetTitle(title);
        PopupView.FormatTitle(formatTitle);
        PopupView.SetMainText(mainText);
        PopupView.FormatMainText(formatMainText);
    }

    private void ClearButtonsCallback(params Button[] vButtons)
    {
        foreach(Button pButton in vButtons)
        {
            // Skips null buttons and buttons without an event, so either popup button may be
            // missing.
            if((pButton != null) && (pButton.onClick != null))
            {
                pButton.onClick.RemoveAllListeners();
            }
        }
    }

    private void SetButtonCallback(Button button, UnityEngine.Events.UnityAction callback, bool removeCallbackOnClick)
    {
        // Creates the click event if the button has none, so AddListener always has a target. A
        // null callback adds nothing.
        if (button.onClick == null)
            button.onClick = new Button.ButtonClickedEvent();

        if (callback != null)
            button.onClick.AddListener(callback);
    }

    #endregion

    #region Monobehaviour Methods

    void Awake()
    {
        IsLoaded = false;
    }

    void OnDestroy()
    {
        IsLoaded = false;
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// Runs the coroutine on the CoroutineHelper singleton, so it needs no GuildController
    /// instance. It does nothing when the profile has no guild.
    /// </summary>
    public static void SendLeaderChangedMessage()
    {
        if (ApplicationContextProxy.UserProfile.PlayerGuild != null)
        {
            Lorrorio.Core.SingletonBehaviour<Lorrorio.Core.CoroutineHelper>.Instance.StartCoroutine(UpdateLeaderChangedMessage());
        }
    }

    /// <summary>
    /// Waits frame by frame for three things in order: a member with the leader role in the
    /// profile's guild, a GameChatController instance, and that controller being in a channel. Only
    /// then does it post the message with the leader's name and the localized role.
    /// </summary>
    static IEnumerator UpdateLeaderChangedMessage()
    {
        // wait for the data 
        GuildMember pLeader = null;
        GuildRole eNewRole = GuildRole.leader;
        while(pLeader == null)
        {
            pLeader = ApplicationContextProxy.UserProfile.PlayerGuild.Members.Find((GuildMember obj) => { return obj.Role == eNewRole; });
            if(pLeader != null)
                break;

            yield return null;
        }

        // find the game chat controller
        while (GameChatController.Instance == null)
        {
            yield return null;
        }

        // wait for the game chat controller
        while (!GameChatController.Instance.IsInChannel())
        {
            yield return null;
        }

        string[] vParams = new string[]
        {
            pLeader.Name,
            GameChatController.GetLocalizedParam(GetRoleNameKey(GuildRole.leader))
        };

        // post System Message
        GameChatController.Instance.PostSystemMessage("Guilds_LeadershipChanged", vParams, false, true);
    }

    public static string GetRoleNameKey(GuildRole eRole)
    {
        // Builds the key from the enum's name. For example, GuildRole.leader gives
        // "Guilds_Role_leader".
        return string.Format("Guilds_Role_{0}", eRole);
    }

    public static string GetRoleName(GuildRole eRole)
    {
        string szKey = GetRoleNameKey(eRole);
        // Looks up the localized text for the role key; ChangeLeader uses it as a popup and chat
        // parameter.
        return Lorrorio.Localization.Localization.GetString(szKey);
    }

    #endregion

	/// <summary>
	/// Holds the target member's id and name together with the localization keys for the chat
	/// message, the success popup and the failure popup of one member update.
	/// </summary>
	private class UpdatingPlayerData
	{
		public string	m_sName;
		public int		m_iId;

		private		string[]	m_vExtraParameters		= null;
		public		string		m_sSystemMessage		= null;
		public		string		m_sSuccessPopupTitle	= null;
		public		string		m_sSuccessPopupDescription = null;
		public		string		m_sFailedDescription	= null;

		public void SetExtraParameters(params string[] vParams)
		{
			m_vExtraParameters = vParams;
		}

		/// <summary>
		/// Returns the name first, followed by any extra parameters. For example, name "Rook" with
		/// extras ["Leader"] gives ["Rook", "Leader"], and with no extras gives ["Rook"].
		/// </summary>
		public string[] GetParameters()
		{
			string[] vExtraParams;
			if ((m_vExtraParameters == null) || (m_vExtraParameters.Length == 0))
			{
				vExtraParams = new string[] { m_sName };
			}
			else
			{
				vExtraParams = new string[m_vExtraParameters.Length + 1];
				vExtraParams[0] = m_sName;
				for (int i = 1; i < vExtraParams.Length; ++i)
				{
					vExtraParams[i] = m_vExtraParameters[i - 1];
				}
			}

			return vExtraParams;
		}

		/// <summary>
		/// Resets the id to -1, the name to empty and every key to null. OnMemberUpdateSuccess then
		/// skips the chat message until new strings are set.
		/// </summary>
		public void Clear()
		{
			m_iId = -1;
			m_sName = string.Empty;
			m_sSystemMessage = null;
			m_sSuccessPopupTitle = null;
			m_sSuccessPopupDescription = null;
			m_sFailedDescription = null;
			m_vExtraParameters = null;
		}

		public void SetStringsSuccess(string sSystemMessage, string sPopupTitle, string sPopupDescription)
		{
			m_sSystemMessage = sSystemMessage;
			m_sSuccessPopupTitle = sPopupTitle;
			m_sSuccessPopupDescription = sPopupDescription;
		}

		public void SetStringsFailed(string sPopupDescription)
		{
			m_sFailedDescription = sPopupDescription;
		}
	}
}
