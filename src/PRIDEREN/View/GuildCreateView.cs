/*
 * Drives the form for creating a guild, or for viewing and editing the player's own guild. Awake
 * registers visibility rules for the buttons and icon arrows, and the base UpdateView applies them
 * before calling SetViewState. SetViewState fills labels and inputs from the player's guild, or
 * switches to creation texts when there is none, then refreshes the price and the edit button.
 * Update re-evaluates the edit button every frame against the pending inputs held in the
 * controller's context.
 */
using Lorrorio.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    /// <summary>
    /// Class representing the create guild panel. Includes create, edit and leave guild functions.
    /// </summary>
    public class GuildCreateView : GuildViewBase
    {
        // Main Panel Root Targets
        [SerializeField]
        private GameObject _createButton;

        [SerializeField]
        private GameObject _editOrLeaveButtons;

        [SerializeField]
        private GameObject _leaveButton;

        // Guild icon spinner
        [SerializeField]
        private GameObject _leftArrow;

        [SerializeField]
        private GameObject _rightArrow;

        // Edit user input targets
        [Header("User Input")]
        [SerializeField]
        private Button _editButton;

        [SerializeField]
        private Text _costText;

        [SerializeField]
        private InputField _guildNameInput;

        [SerializeField]
        private Button _visibilityButton;

        [SerializeField]
        private Text _guildVisibility;

        [SerializeField]
        private RawImage _guildIcon;

        // Localized Texts
        [Header("Localisation")]
        [SerializeField]
        private LocalizedTextMeshProUGUI _title;

        [SerializeField]
        private LocalizedTextMeshProUGUI _guildName;

        [SerializeField]
        private LocalizedTextMeshProUGUI _guildLogo;

        [SerializeField]
        private GuildIconSetter _iconSetter;

        void Awake()
        {
            ShouldBeEnabled[_createButton] = () => { return !TopController.PlayerIsInGuild; };
            ShouldBeEnabled[_editOrLeaveButtons] = () => { return TopController.PlayerIsInGuild && TopController.PlayerIsGuildLeader; };
            // && binds tighter than ||, so the icon arrows show for a guild leader or for a player
            // without a guild, and are hidden for an ordinary member.
            ShouldBeEnabled[_leftArrow] = () => { return TopController.PlayerIsInGuild && TopController.PlayerIsGuildLeader || !TopController.PlayerIsInGuild; };
            ShouldBeEnabled[_rightArrow] = () => { return TopController.PlayerIsInGuild && TopController.PlayerIsGuildLeader || !TopController.PlayerIsInGuild; };
            // Only non-leader members get a standalone leave button; leaders get the edit-or-leave
            // group instead.
            ShouldBeEnabled[_leaveButton] = () => { return TopController.PlayerIsInGuild && !TopController.PlayerIsGuildLeader; };
        }
        #region GuildViewBase

        protected override void SetViewState()
        {
            var guild = TopController.PlayerGuild;
            // A null guild means creation mode, handled in the else branch.
            if (guild != null)
            {
                if (TopController.PlayerIsGuildLeader)
                {
                    _title.SetTextKey("Guilds_Customize");
                    _guildName.SetTextKey("Guilds_ModifyName");
                    _guildLogo.SetTextKey("Guilds_ModifyLogo");
                }
                else
                {
                    _title.SetTextKey("Guilds_GuildInfo");
                    _guildName.SetTextKey("Guilds_Name");
                    _guildLogo.SetTextKey("Guilds_Logo");
                }
                _guildNameInput.text = guild.Name;
                // Non-leaders see the name and visibility but cannot change them.
                _guildNameInput.interactable = TopController.PlayerIsGuildLeader;
                _visibilityButton.interactable = TopController.PlayerIsGuildLeader;
                // Without an icon id the setter is left showing whatever image it already had.
                if (!string.IsNullOrEmpty(guild.IconId))
                {
                    _iconSetter.SetImage(guild.IconId);
                }
                _guildVisibility.text = Localization.GetString(guild.IsPrivate ? "Guilds_Private" : "Guilds_Public");
            }
            else
            {
                _title.SetTextKey("Guilds_CreateYourGuild");
                _guildName.SetTextKey("Guilds_ChooseName");
                _guildLogo.SetTextKey("Guilds_ChooseLogo");
                // Creation mode makes the inputs editable but does not clear them; ResetFields
                // does the clearing.
                _guildNameInput.interactable = true;
                _visibilityButton.interactable = true;
            }
            UpdatePrice();
            _editButton.interactable = CanEditGuild();
        }
        #endregion GuildViewBase

        /// <summary>
        /// When the user's collection holds an edit guild token, the cost label is hidden and
        /// emptied; otherwise it shows GuildModificationCost from the controller's context.
        /// </summary>
        public void UpdatePrice()
        {
            var cost = TopController.Context.GuildModificationCost;
            if (ApplicationContextProxy.UserProfile.Collection.ContainsEditGuildToken())
            {
                _costText.gameObject.SetActive(false);
                _costText.text = string.Empty;
            }
            else
            {
                _costText.gameObject.SetActive(true);
                _costText.text = cost.ToString();
            }
        }


        /// <summary>
        /// resets all form fields
        /// </summary>
        public void ResetFields()
        {
            _guildNameInput.text = string.Empty;
            _iconSetter.SetFirstImage();
            // The visibility button must carry a SwitchGuildVisibility component, or GetComponent
            // returns null here.
            _visibilityButton.GetComponent<SwitchGuildVisibility>().SetPublic();
        }

        /// <summary>
        /// Compares the pending user inputs with the stored guild, field by field. Example: stored
        /// guild "A", public, icon X; inputs "A", icon X, visibility true gives IsPrivate false !=
        /// true, so the result is true. With no guild it returns false, so the edit button stays
        /// disabled in creation mode.
        /// </summary>
        private bool ChangedOccured()
        {
            var guild = TopController.PlayerGuild;
            if (guild == null)
            {
                return false;
            }
            var name = TopController.Context.GuildNameUserInput;
            var icon = TopController.Context.GuildIconUserInput;
            var visi = TopController.Context.GuildVisibilityUserInput;
            var response = guild.Name != name || guild.IconId != icon || guild.IsPrivate != visi;
            return response;
        }

        /// <summary>
        /// Polling each frame keeps the edit button in step with typing without a full view
        /// refresh.
        /// </summary>
        void Update()
        {
            _editButton.interactable = CanEditGuild();
        }

        private bool CanEditGuild()
        {
            return ChangedOccured();
        }
    }
}
