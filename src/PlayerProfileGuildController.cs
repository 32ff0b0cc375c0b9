/*
 * Shows the guild of the profile set through SetUserProfile, or a "not in guild" panel. Start
 * launches a coroutine that waits until a profile has been set and then requests that player's
 * guild over the network. The success callback fills the name, creation date, top-rank icon, guild
 * icon and visibility text. Both callbacks switch between the in-guild and not-in-guild objects.
 */
using System.Collections;
using PRIDEREN;
using PRIDEREN.Guilds;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using Solmevio.Utils;
using Lorrorio.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerProfileGuildController : MonoBehaviour
{
    [SerializeField] 
    private GameObject _inGuild;
    [SerializeField]
    private RawImage _guildIcon;
    [SerializeField] 
    private RawImage _guildTopIcon;
    [SerializeField] 
    private Text _guildName;
    [SerializeField] 
    private TextMeshProUGUI _guildCreationDate;
    [SerializeField] 
    private TextMeshProUGUI _totalGuildsPoints;
    [SerializeField] 
    private TextMeshProUGUI _bestRankAchieved;
    [SerializeField]
    private LocalizedTextMeshProUGUI _guildVisibility;
    [SerializeField] 
    private GameObject _notInGuild;

    private UserProfile m_pUserProfile = null;
    public Guild Guild { get; private set; }
    /// <summary>
    /// -1 marks the id as not yet parsed.
    /// </summary>
    private int _playerId = -1;
    /// <summary>
    /// Falls back to the local user's profile when none has been set.
    /// </summary>
    public UserProfile GetUserProfile() {
        if (m_pUserProfile == null) {
            // set default value to avoid crash
            return ApplicationContextProxy.UserProfile;
        }
        else {
            return m_pUserProfile;
        }
    }

    public void SetUserProfile(UserProfile pUserProfile) {
        m_pUserProfile = pUserProfile;
    }

    public int PlayerId
    {
        get {
            // The id is parsed once from ProfileId and cached. Later SetUserProfile calls don't
            // change it, and int.Parse throws if ProfileId isn't numeric.
            if (_playerId < 0)
            {
                _playerId = int.Parse(GetUserProfile().ProfileId);
            }

            return _playerId;
        }
    }
    

    public RawImage GuildTopIcon => _guildTopIcon;

    public void GetPlayerGuildData()
    {
        Scheduler.Execute(CoroutineGetPlayerGuildData());
    }

    private IEnumerator CoroutineGetPlayerGuildData()
    {

        // Polls once per frame until SetUserProfile gives a non-null profile. The request
        // therefore targets the profile set by the parent controller, not the fallback.
        while (m_pUserProfile == null) {
            yield return null;
        }

        // The last argument to GetPlayerGuild is passed as true.
        yield return StartCoroutine(GuildsNetworkDispatcher.GetPlayerGuild(GetUserProfile().ProfileId,
            OnGetPlayerGuildSuccess, OnGetPlayerGuildFailure, true));
    }

    private void OnGetPlayerGuildSuccess(GetPlayerGuildResponse response)
    {
        Guild = response.Guild;

        if (Guild != null)
        {
            _guildName.text = Guild.Name;
            // CreatedAt is parsed with any offset it carries, converted to UTC and then to local
            // time. The date is then printed in the current culture's short format.
            var dateTime = System.DateTimeOffset.Parse(Guild.CreatedAt).UtcDateTime.ToLocalTime();
            _guildCreationDate.text = dateTime.ToShortDateString();
            
            var guildTopIcons = IconFactory.Instance.TopGuildIcons;
            var texturesIndex = GuildsContext.GetGuildTopTextureIndex(Guild);
            // A negative index means the guild has no top-rank icon. The texture is cleared and
            // the icon object hidden.
            if (texturesIndex < 0)
            {
                GuildTopIcon.texture = null;
            }
            else
            {
                GuildTopIcon.texture = guildTopIcons[texturesIndex];
            }
            
            GuildTopIcon.gameObject.SetActive(texturesIndex >= 0);
            
            ArtManager.RequestRawImageSprite(Guild.IconId, _guildIcon, Constants.kIconsSubPath + Guild.IconId);

            // The visibility label is set by localization key, so it follows language changes.
            _guildVisibility.SetTextKey(Guild.IsPrivate ? "Guilds_Private" : "Guilds_Public");
        }

        // Exactly one of the two panels is active, depending on whether a guild came back.
        _inGuild.SetActive(!(Guild == null));
        _notInGuild.SetActive(Guild == null);
    }

    /// <summary>
    /// Any error status is shown the same way as having no guild.
    /// </summary>
    private void OnGetPlayerGuildFailure(int errorStatusCode)
    {
        Guild = null;
        _inGuild.SetActive(!(Guild == null));
        _notInGuild.SetActive(Guild == null);
    }

    /// <summary>
    /// The request starts on Start, but the coroutine waits for SetUserProfile, so the two can
    /// happen in either order.
    /// </summary>
    private void Start()
    {
        GetPlayerGuildData();
    }
}
