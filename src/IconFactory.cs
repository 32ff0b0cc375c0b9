/*
 * Central lookup of art assets for the card game's UI: sprites, colors, textures and icon prefabs
 * set in the inspector are returned by card type, rarity, mana color, series, reward, pack and
 * currency. One scene instance registers itself as Instance in Awake. Start then builds enum-keyed
 * and type-keyed dictionaries from the serialized fields. Many lookups read those dictionaries and
 * fall back to a default set icon, null or a fixed color when a key is absent. The Create methods
 * spawn ability and planeswalker-state prefabs from the pool named by Constants.kIconsPoolName
 * through PathologicalGames' PoolManager, and the caller receives the spawned Transform.
 */
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PathologicalGames;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A MonoBehaviour whose serialized fields are the asset catalog. It must sit on a scene object
/// whose inspector references are filled, because any unassigned field is handed back by its lookup
/// as null.
/// </summary>
public class IconFactory : MonoBehaviour
{
    /// <summary>
    /// Card-type sprites in normal and masterpiece variants, chosen by GetCardTypeIcon from the
    /// card's category and rarity.
    /// </summary>
    [Header("Card Types")]
    [SerializeField] private Sprite _cardTypeSpell;
    [SerializeField] private Sprite _cardTypeCreature;
    [SerializeField] private Sprite _cardTypeSupport;
    [SerializeField] private Sprite _cardTypeSpellMasterpiece;
    [SerializeField] private Sprite _cardTypeCreatureMasterpiece;
    [SerializeField] private Sprite _cardTypeSupportMasterpiece;

    /// <summary>
    /// Ability icon prefabs. CreateDefaultAbilityIcon spawns _defaultIcon. The others listed in
    /// Start go into both _effectSwitch and _evergreenSwitch, so one prefab serves an effect class
    /// and its matching EvergreenType.
    /// </summary>
    [Header("Evergreens")]
    [SerializeField] private GameObject _defaultIcon;
    [SerializeField] private GameObject _evergreenDeathtouch;
    [SerializeField] private GameObject _evergreenDefender;
    [SerializeField] private GameObject _evergreenDoublestrike;
    [SerializeField] private GameObject _evergreenFirststrike;
    [SerializeField] private GameObject _evergreenFlash;
    [SerializeField] private GameObject _evergreenFlying;
    [SerializeField] private GameObject _evergreenHaste;
    [SerializeField] private GameObject _evergreenIndestructible;
    [SerializeField] private GameObject _evergreenLifelink;
    [SerializeField] private GameObject _evergreenMonstruous;
    [SerializeField] private GameObject _evergreenReach;
    [SerializeField] private GameObject _evergreenRegeneration;
    [SerializeField] private GameObject _evergreenTrample;
    [SerializeField] private GameObject _evergreenVigilance;
    [SerializeField] private GameObject _evergreenRenown;
    [SerializeField] private GameObject _evergreenHexproof;
    [SerializeField] private GameObject _evergreenBerserker;
    [SerializeField] private GameObject _evergreenDevoid;
    [SerializeField] private GameObject _evergreenConverge;
    [SerializeField] private GameObject _evergreenAwaken;
    [SerializeField] private GameObject _evergreenUnblockable;
    [SerializeField] private GameObject _evergreenMenace;
    [SerializeField] private GameObject _evergreenTransform;
    [SerializeField] private GameObject _evergreenMeld;
    [SerializeField] private GameObject _evergreenCycle;
    [SerializeField] private GameObject _evergreenPreventDamage;
    [SerializeField] private GameObject _evergreenGeneric;
    [SerializeField] private GameObject _evergreenDoubleFace;
    [SerializeField] private GameObject _evergreenAscend;
    [SerializeField] private GameObject _evergreenLegendary;
    [SerializeField] private GameObject _evergreenStoredMana;
    [SerializeField] private GameObject _evergreenCopy;
    [SerializeField] private GameObject _evergreenSplitCard;
    [SerializeField] private GameObject _evergreenConvoke;
    [SerializeField] private GameObject _evergreenJumpStart;
    [SerializeField] private GameObject _evergreenMentor;
    [SerializeField] private GameObject _evergreenToken;
    [SerializeField] private GameObject _evergreenAdapted;
    [SerializeField] private GameObject _evergreenRiot;
    [SerializeField] private GameObject _evergreenBounce;
    [SerializeField] private GameObject _evergreenMindControl;
    [SerializeField] private GameObject _evergreenVanguard;

    /// <summary>
    /// Prefabs keyed by PlaneswalkerState in Start and spawned by CreatePlaneswalkerStateIcon.
    /// </summary>
    [Header("Planeswalker State")]
    [SerializeField] private GameObject m_pAscend;
    [SerializeField] private GameObject m_pHexproof;

    /// <summary>
    /// Sprites for auto-cast and for cards without a target; GetNoTargetIcon picks the no-target
    /// sprite by card category.
    /// </summary>
    [Header("Card Icons")]
    [SerializeField] private Sprite _autoCastIcon;
    [SerializeField] private Sprite _noTargetIconSpell;
    [SerializeField] private Sprite _noTargetIconSupport;
    [SerializeField] private Sprite _noTargetIconCreature;

    /// <summary>
    /// GetCurrencyIcon reads these currency sprites, and GetRewardIcon reuses the soft, hard and
    /// elite ones; the colors below feed GetCurrencyColor.
    /// </summary>
    [Header("Currencies")]
    [SerializeField] private Sprite _softCurrencyIcon;
    [SerializeField] private Sprite _hardCurrencyIcon;
    [SerializeField] private Sprite _eliteCurrencyIcon;
    [SerializeField] private Sprite _basicCurrencyIcon;
    [SerializeField] private Sprite _premiumCurrencyIcon;

    [SerializeField] private Color _softCurrencyColor;
    [SerializeField] private Color _hardCurrencyColor;
    [SerializeField] private Color _eliteCurrencyColor;
    [SerializeField] private Color _basicCurrencyColor;
    [SerializeField] private Color _premiumCurrencyColor;
    
    /// <summary>
    /// Pack backgrounds by ProductVaultType; the basic one also covers None and Legacy.
    /// </summary>
    [Header("Pack Backgrounds")]
    [SerializeField] private Sprite _basicPackBackground;
    [SerializeField] private Sprite _superPackBackground;
    [SerializeField] private Sprite _premiumPackBackground;
    [SerializeField] private Sprite _elite1PackBackground;
    [SerializeField] private Sprite _elite2PackBackground;

    /// <summary>
    /// Pack tints used for Basic through Elite2, while Start gives None and Legacy Color.white
    /// instead.
    /// </summary>
    [Header("Pack Colors")]
    [SerializeField] private Color _basicPackColor;
    [SerializeField] private Color _superPackColor;
    [SerializeField] private Color _premiumPackColor;
    [SerializeField] private Color _elite1PackColor;
    [SerializeField] private Color _elite2PackColor;

    /// <summary>
    /// Sprites returned by GetRewardIcon and by the display-icon properties.
    /// </summary>
    [Header("Others")]
    [SerializeField] private Sprite _cardRewardIcon;
    [SerializeField] private Sprite _planeswalkerIcon;
    [SerializeField] private Sprite _displayStandardIcon;
    [SerializeField] private Sprite _displayListIcon;
    [SerializeField] private Sprite _boxProductIcon;
    [SerializeField] private Sprite _favoriteDeckIcon;

    /// <summary>
    /// Transparent placeholders, returned unchanged by GetTransparentSprite and
    /// GetTransparentTexture.
    /// </summary>
    [SerializeField] private Sprite _transparentSprite;
    [SerializeField] private Texture _transparentTexture;

    /// <summary>
    /// Per-series icon and logo pairs. Several SeriesType values share one entry in _setsSwitch,
    /// and _setsDefault is the fallback for any series not in it.
    /// </summary>
    [Header("Sets")]
    [SerializeField] private SetIcons _setsDefault;
    [SerializeField] private SetIcons _setsOrigin;
    [SerializeField] private SetIcons _setsBfz;
    [SerializeField] private SetIcons _setsOgw;
    [SerializeField] private SetIcons _setsSoi;
    [SerializeField] private SetIcons _setsEmn;
    [SerializeField] private SetIcons _setsKld;
    [SerializeField] private SetIcons _setsAer;
    [SerializeField] private SetIcons _setAkh;
    [SerializeField] private SetIcons _setHou;
    [SerializeField] private SetIcons _setXln;
    [SerializeField] private SetIcons _setRix;
    [SerializeField] private SetIcons _setDom;
    [SerializeField] private SetIcons _setM19;
    [SerializeField] private SetIcons _setGRN;
    [SerializeField] private SetIcons _setHolidays;
    [SerializeField] private SetIcons _setDuelDecks_NissaVsEldrazi;
    [SerializeField] private SetIcons m_pSetRNA;
    [SerializeField] private SetIcons m_pSetWAR;

    /// <summary>
    /// Masterpiece set symbols; as set in _masterpieceIconSwitch, some series borrow another
    /// series' sprite.
    /// </summary>
    [SerializeField] private Sprite iconMasterpiece_KLD;
    [SerializeField] private Sprite iconMasterpiece_AKH;
    [SerializeField] private Sprite iconMasterpiece_XLN;
    [SerializeField] private Sprite iconMasterpiece_RIX;
    [SerializeField] private Sprite iconMasterpiece_DOM;
    [SerializeField] private Sprite iconMasterpiece_M19;
    [SerializeField] private Sprite iconMasterpiece_GRN;
    [SerializeField] private Sprite iconMasterpiece_RNA;
    [SerializeField] private Sprite iconMasterpiece_WAR;

    /// <summary>
    /// Masterpiece borders. There are fewer of these than symbols, so in Start RIX reuses the XLN
    /// border and RNA reuses the GRN border.
    /// </summary>
    [SerializeField] private Sprite borderMasterpiece_KLD;
    [SerializeField] private Sprite borderMasterpiece_AKH;
    [SerializeField] private Sprite borderMasterpiece_XLN;
    [SerializeField] private Sprite borderMasterpiece_DOM;
    [SerializeField] private Sprite borderMasterpiece_M19;
    [SerializeField] private Sprite borderMasterpiece_GRN;
    [SerializeField] private Sprite borderMasterpiece_WAR;

    /// <summary>
    /// Colors per rarity for GetRarityColor; _commonColor is also its fallback.
    /// </summary>
    [Header("Rarity Colors")]
    [SerializeField] private Color _commonColor;
    [SerializeField] private Color _uncommonColor;
    [SerializeField] private Color _rareColor;
    [SerializeField] private Color _mythicColor;
    [SerializeField] private Color _masterpieceColor;

    /// <summary>
    /// Texture array handed out unchanged by TopGuildIcons.
    /// </summary>
    [SerializeField] private Texture[] _topGuildIcons;

    /// <summary>
    /// Deck-kind sprites exposed as read-only properties.
    /// </summary>
    [Header("DeckIcons")]
    [SerializeField] private Sprite _customDeckIcon;
    [SerializeField] private Sprite _themedDeckIcon;
    [SerializeField] private Sprite _eventDeckIcon;
    
    /// <summary>
    /// Mana tints read by GetManaColor, which returns white for any other value.
    /// </summary>
    [Header("Mana Colors")]
    [SerializeField] private Color _whiteColor;
    [SerializeField] private Color _blueColor;
    [SerializeField] private Color _blackColor;
    [SerializeField] private Color _redColor;
    [SerializeField] private Color _greenColor;
    [SerializeField] private Color _colorlessColor;

    /// <summary>
    /// Mana symbols read by GetManaIcon, which returns null for any other value.
    /// </summary>
    [Header("Mana Icons")]
    [SerializeField] private Sprite _whiteMana;
    [SerializeField] private Sprite _blueMana;
    [SerializeField] private Sprite _blackMana;
    [SerializeField] private Sprite _redMana;
    [SerializeField] private Sprite _greenMana;
    [SerializeField] private Sprite _colorlessMana;

    /// <summary>
    /// Card-finder sprites exposed by the CardFinder properties.
    /// </summary>
    [Header("Card Finder Icons")]
    [SerializeField] private Sprite _story;
    [SerializeField] private Sprite _event;
    [SerializeField] private Sprite _promo;
    [SerializeField] private Sprite _salvage;
    [SerializeField] private Sprite _social;

    /// <summary>
    /// Lookup tables that Start builds from the serialized fields. They stay null until Start runs,
    /// so a lookup that reads them needs Start to have run first. GetEffectIcon is the exception,
    /// because it calls Start itself.
    /// </summary>
    private Dictionary<Type, GameObject> _effectSwitch = null;
    /// <summary>
    /// _effectSwitch is keyed by exact runtime class; this table keys the same prefabs by enum.
    /// </summary>
    private Dictionary<EvergreenType, GameObject> _evergreenSwitch = null;
    private Dictionary<CurrencyType, Sprite> _currencySwitch = null;
    private Dictionary<CurrencyType, Color> _currencyColorSwitch = null;
    private Dictionary<SeriesType, SetIcons> _setsSwitch = null;

    /// <summary>
    /// Masterpiece border and symbol per series; a series that is absent falls back to the default
    /// set icon.
    /// </summary>
    private Dictionary<SeriesType, Sprite> _masterpieceBorderSwitch = null;
    private Dictionary<SeriesType, Sprite> _masterpieceIconSwitch = null;

    /// <summary>
    /// Pack background and tint per vault type.
    /// </summary>
    private Dictionary<ProductVaultType, Sprite> _packBackgroundSwitch = null;
    private Dictionary<ProductVaultType, Color> _vaultColorSwitch = null;

    /// <summary>
    /// Only Ascend and Hexproof have prefabs here.
    /// </summary>
    private Dictionary<PlaneswalkerState, GameObject> m_dPlaneswalkerStateSwitch = null;

    /// <summary>
    /// Read-only accessors for inspector sprites, with no lookup or fallback.
    /// </summary>
    public Sprite PlaneswalkerIcon { get { return _planeswalkerIcon; } }
    public Sprite CardFinderStory { get { return _story; } }
    public Sprite CardFinderEvent { get { return _event; } }
    public Sprite CardFinderPromo { get { return _promo; } }
    public Sprite CardFinderSalvage { get { return _salvage; } }
    public Sprite CardFInderSocial { get { return _social; } }
    public Sprite CustomDeckIcon { get { return _customDeckIcon; } }
    public Sprite ThemedDeckIcon { get { return _themedDeckIcon; } }
    public Sprite EventDeckIcon { get { return _eventDeckIcon; } }

    /// <summary>
    /// Serializable so that Unity edits each Icon and Logo pair in the inspector. Icon feeds
    /// GetSpriteForSerie and, through _setsDefault, is the masterpiece fallback; Logo feeds
    /// GetLogoForSerie.
    /// </summary>
    [Serializable]
    public class SetIcons
    {
        public Sprite Icon;
        public Texture Logo;
    }

    /// <summary>
    /// Set only by Awake, and cleared only by OnDestroy of the instance it points to.
    /// </summary>
    public static IconFactory Instance { get; private set; }

    /// <summary>
    /// Keeps one live factory. A second one destroys its whole GameObject, not just this component,
    /// so everything else on that object goes with it. The first instance keeps the reference for
    /// the rest of its life.
    /// </summary>
    void Awake()
    {
        if (Instance != null)
        {
            UnityEngine.Object.Destroy(this.gameObject);
        } else 
        {
            Instance = this;
        }
    }

    void OnDestroy()
    {
        // The identity check stops a destroyed duplicate from clearing the surviving instance's
        // reference.
        if (this == Instance)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Builds every lookup table from the serialized fields. Unity calls it before this component's
    /// first update, and GetEffectIcon may call it earlier; running it twice just replaces the
    /// tables with equal ones. A collection initializer throws ArgumentException on a repeated key,
    /// so each key may appear once per table, while one asset may sit under many keys.
    /// </summary>
    void Start()
    {
        // Keyed by the effect's concrete class, which CreateEffectIcon matches with GetType(). A
        // subclass of one of these types therefore has no entry of its own and gets no icon.
        _effectSwitch = new Dictionary<Type, GameObject>(){
            {typeof(Deathtouch), _evergreenDeathtouch},
            {typeof(Defender), _evergreenDefender},
            {typeof(DoubleStrike), _evergreenDoublestrike},
            {typeof(FirstStrike), _evergreenFirststrike},
            {typeof(Flying), _evergreenFlying},            
            {typeof(Haste), _evergreenHaste},
            {typeof(Indestructible), _evergreenIndestructible},
            {typeof(Lifelink), _evergreenLifelink},
            {typeof(Reach), _evergreenReach},
            {typeof(Regeneration), _evergreenRegeneration},
            {typeof(Renowned), _evergreenRenown},
            {typeof(Trample), _evergreenTrample},
            {typeof(Vigilance), _evergreenVigilance},
            {typeof(Hexproof), _evergreenHexproof},
            {typeof(Berserker), _evergreenBerserker },
            {typeof(Devoid), _evergreenDevoid},
            {typeof(Converge), _evergreenConverge},
            {typeof(Awaken), _evergreenAwaken},
            {typeof(Unblockable), _evergreenUnblockable},
            {typeof(Menace), _evergreenMenace},
            {typeof(EvergreenTransform), _evergreenTransform},
            {typeof(Meld), _evergreenMeld},
            {typeof(Cycle), _evergreenCycle},
            {typeof(PreventDamage), _evergreenPreventDamage},
            {typeof(GenericEvergreen), _evergreenGeneric},
            {typeof(DoubleFace), _evergreenDoubleFace},
            {typeof(AscendEvergreen), _evergreenAscend},
            {typeof(Flash), _evergreenFlash},
            {typeof(LegendaryEvergreen), _evergreenLegendary},
            {typeof(HasStoredMana), _evergreenStoredMana},
            {typeof(CopyEffect), _evergreenCopy},
            {typeof(SplitCard), _evergreenSplitCard},
            {typeof(MentorEffect), _evergreenMentor},
            {typeof(JumpStartEffect), _evergreenJumpStart},
            {typeof(ConvokeEffect), _evergreenConvoke},
            {typeof(Token), _evergreenToken},
            {typeof(AdaptedEffect), _evergreenAdapted},
            {typeof(RiotEffect), _evergreenRiot},
            {typeof(BounceEffect), _evergreenBounce},
            {typeof(MindControlEffect), _evergreenMindControl},
            {typeof(VanguardEffect), _evergreenVanguard}
        };

        // Mirrors _effectSwitch by enum. A new ability needs a prefab field and an entry here as
        // well as in _effectSwitch if both the enum path and the effect path should show it.
        _evergreenSwitch = new Dictionary<EvergreenType, GameObject>()
        {
            { EvergreenType.Deathtouch, _evergreenDeathtouch },
            { EvergreenType.Defender, _evergreenDefender },
            { EvergreenType.DoubleStrike, _evergreenDoublestrike },
            { EvergreenType.FirstStrike, _evergreenFirststrike },
            { EvergreenType.Flying, _evergreenFlying },
            { EvergreenType.Haste, _evergreenHaste },
            { EvergreenType.Indestructible, _evergreenIndestructible },
            { EvergreenType.Lifelink, _evergreenLifelink },
            { EvergreenType.Reach, _evergreenReach },
            { EvergreenType.Regeneration, _evergreenRegeneration },
            { EvergreenType.Renowned, _evergreenRenown },
            { EvergreenType.Trample, _evergreenTrample },
            { EvergreenType.Vigilance, _evergreenVigilance },
            { EvergreenType.Hexproof, _evergreenHexproof },
            { EvergreenType.Berserker, _evergreenBerserker },
            { EvergreenType.Devoid, _evergreenDevoid },
            { EvergreenType.Converge, _evergreenConverge },
            { EvergreenType.Awaken, _evergreenAwaken },
            { EvergreenType.Unblockable, _evergreenUnblockable },
            { EvergreenType.Menace, _evergreenMenace },
            { EvergreenType.Transform, _evergreenTransform },
            { EvergreenType.Meld, _evergreenMeld },
            { EvergreenType.Cycle, _evergreenCycle },
            { EvergreenType.PreventDamage, _evergreenPreventDamage},
            { EvergreenType.Generic, _evergreenGeneric},
            { EvergreenType.DoubleFace, _evergreenDoubleFace},
            { EvergreenType.Ascend, _evergreenAscend},
            { EvergreenType.Legendary, _evergreenLegendary},
            { EvergreenType.Flash, _evergreenFlash },
            { EvergreenType.HasStoredMana, _evergreenStoredMana },
            { EvergreenType.Copy, _evergreenCopy },
            { EvergreenType.SplitCard, _evergreenSplitCard },
            { EvergreenType.Convoke, _evergreenConvoke },
            { EvergreenType.JumpStart, _evergreenJumpStart },
            { EvergreenType.Mentor, _evergreenMentor},
            { EvergreenType.Token, _evergreenToken},
            { EvergreenType.Adapted, _evergreenAdapted},
            { EvergreenType.Riot, _evergreenRiot},
            { EvergreenType.Bounce, _evergreenBounce},
            { EvergreenType.MindControl, _evergreenMindControl},
            { EvergreenType.Vanguard, _evergreenVanguard}
        };

        // Transform series share the entry of their base set, and Development and Tokens use
        // _setsDefault. _setsDefault is also what GetSpriteForSerie and GetLogoForSerie return for
        // any unlisted series.
        _setsSwitch = new Dictionary<SeriesType, SetIcons>()
        {
            { SeriesType.Development, _setsDefault },
            { SeriesType.Tokens, _setsDefault },
            { SeriesType.Origins, _setsOrigin },
            { SeriesType.BFZ, _setsBfz },
            { SeriesType.Gatewatch, _setsOgw },
            { SeriesType.SOI, _setsSoi },
            { SeriesType.TransformsSOI, _setsSoi },
            { SeriesType.EMN, _setsEmn },
            { SeriesType.TransformsEMN, _setsEmn },
            { SeriesType.KLD, _setsKld },
            { SeriesType.TransformKLD, _setsKld },
            { SeriesType.AER, _setsAer },
            { SeriesType.AKH, _setAkh },
            { SeriesType.HOU, _setHou },
            { SeriesType.TransformsHOU, _setHou },
            { SeriesType.XLN, _setXln },
            { SeriesType.TransformsXLN, _setXln },
            { SeriesType.RIX, _setRix },
            { SeriesType.TransformsRIX, _setRix },
            { SeriesType.DOM, _setDom },
            { SeriesType.M19, _setM19 },
            { SeriesType.DuelDecks_NissaVsEldrazi, _setDuelDecks_NissaVsEldrazi },
            { SeriesType.GRN, _setGRN },
            { SeriesType.TransformsGRN, _setGRN },
            { SeriesType.Holidays, _setHolidays },
            { SeriesType.RNA, m_pSetRNA },
            { SeriesType.TransformsRNA, m_pSetRNA },
            { SeriesType.WAR, m_pSetWAR }
        };

        // AER and Holidays reuse the KLD symbol, and HOU reuses the AKH one; for example,
        // GetMasterpieceIconForSerie(SeriesType.Holidays) returns iconMasterpiece_KLD.
        _masterpieceIconSwitch = new Dictionary<SeriesType, Sprite>()
        {
            { SeriesType.KLD, iconMasterpiece_KLD },
            { SeriesType.AER, iconMasterpiece_KLD },

            { SeriesType.AKH, iconMasterpiece_AKH },
            { SeriesType.HOU, iconMasterpiece_AKH },
            { SeriesType.XLN, iconMasterpiece_XLN },

            { SeriesType.RIX, iconMasterpiece_RIX },
            { SeriesType.DOM, iconMasterpiece_DOM },
            { SeriesType.M19, iconMasterpiece_M19 },

            { SeriesType.GRN, iconMasterpiece_GRN },
            { SeriesType.Holidays, iconMasterpiece_KLD },

            { SeriesType.RNA, iconMasterpiece_RNA },

            { SeriesType.WAR, iconMasterpiece_WAR }
        };

        // Same keys as _masterpieceIconSwitch, but more series share a sprite: RIX takes the XLN
        // border and RNA the GRN one. So RNA pairs iconMasterpiece_RNA with borderMasterpiece_GRN.
        _masterpieceBorderSwitch = new Dictionary<SeriesType, Sprite>()
        {
            { SeriesType.KLD, borderMasterpiece_KLD },
            { SeriesType.AER, borderMasterpiece_KLD },

            { SeriesType.AKH, borderMasterpiece_AKH },
            { SeriesType.HOU, borderMasterpiece_AKH },
            { SeriesType.XLN, borderMasterpiece_XLN },

            { SeriesType.RIX, borderMasterpiece_XLN },
            { SeriesType.DOM, borderMasterpiece_DOM },
            { SeriesType.M19, borderMasterpiece_M19 },

            { SeriesType.GRN, borderMasterpiece_GRN },
            { SeriesType.Holidays, borderMasterpiece_KLD },

            { SeriesType.RNA, borderMasterpiece_GRN },

            { SeriesType.WAR, borderMasterpiece_WAR }
        };

        // None, Legacy and Basic all show the basic background.
        _packBackgroundSwitch = new Dictionary<ProductVaultType, Sprite>()
        {
            { ProductVaultType.None, _basicPackBackground },
            { ProductVaultType.Legacy, _basicPackBackground },
            { ProductVaultType.Basic, _basicPackBackground },
            { ProductVaultType.Super, _superPackBackground },
            { ProductVaultType.Premium, _premiumPackBackground },
            { ProductVaultType.Elite1, _elite1PackBackground },
            { ProductVaultType.Elite2, _elite2PackBackground }
        };

        // None and Legacy get plain white rather than _basicPackColor, so they look untinted even
        // though they share the basic background.
        _vaultColorSwitch = new Dictionary<ProductVaultType, Color>()
        {
            { ProductVaultType.None, Color.white },
            { ProductVaultType.Legacy, Color.white },
            { ProductVaultType.Basic, _basicPackColor },
            { ProductVaultType.Super, _superPackColor },
            { ProductVaultType.Premium, _premiumPackColor },
            { ProductVaultType.Elite1, _elite1PackColor },
            { ProductVaultType.Elite2, _elite2PackColor }
        };

        // Icons for the five listed currencies; GetCurrencyIcon returns null for any other value.
        _currencySwitch = new Dictionary<CurrencyType, Sprite>(){
            {CurrencyType.Soft, _softCurrencyIcon}, 
            {CurrencyType.Hard, _hardCurrencyIcon}, 
            {CurrencyType.Elite, _eliteCurrencyIcon},
            {CurrencyType.Basic, _basicCurrencyIcon},
            {CurrencyType.Premium, _premiumCurrencyIcon}
        };

        // Parallel to _currencySwitch; the two tables need the same keys for an icon and its tint
        // to match.
        _currencyColorSwitch = new Dictionary<CurrencyType, Color>()
        {
            { CurrencyType.Soft, _softCurrencyColor },
            { CurrencyType.Hard, _hardCurrencyColor },
            { CurrencyType.Elite, _eliteCurrencyColor },
            { CurrencyType.Basic, _basicCurrencyColor },
            { CurrencyType.Premium, _premiumCurrencyColor }
        };

        // Any PlaneswalkerState other than these two has no prefab.
        m_dPlaneswalkerStateSwitch = new Dictionary<PlaneswalkerState, GameObject>()
        {
            { PlaneswalkerState.Ascend, m_pAscend },
            { PlaneswalkerState.Hexproof, m_pHexproof }
        };
    }

    /// <summary>
    /// Collapses the card's types to one category through FilterUtilities and defers to the
    /// category overload, so every overload gives the same sprite for the same category.
    /// </summary>
    public Sprite GetCardTypeIcon(List<CardType> cardTypes, PRIDEREN.Data.Rarity rarity = PRIDEREN.Data.Rarity.Common)
    {
        var category = FilterUtilities.GetCategoryFromTypes(cardTypes);
        return GetCardTypeIcon(category, rarity);
    }

    /// <summary>
    /// Rarity only chooses between the masterpiece and the normal variant. Any category other than
    /// Creature, Spell or Support returns null in both branches.
    /// </summary>
    public Sprite GetCardTypeIcon(CardCategory categorie, PRIDEREN.Data.Rarity rarity = PRIDEREN.Data.Rarity.Common)
    {
        Sprite result = null;

        if (rarity == PRIDEREN.Data.Rarity.Masterpiece)
        {
            switch (categorie)
            {
                case CardCategory.Creature:
                    result = _cardTypeCreatureMasterpiece;
                    break;
                case CardCategory.Spell:
                    result = _cardTypeSpellMasterpiece;
                    break;
                case CardCategory.Support:
                    result = _cardTypeSupportMasterpiece;
                    break;
            }
        }
        else
        {
            switch (categorie)
            {
                case CardCategory.Creature:
                    result = _cardTypeCreature;
                    break;
                case CardCategory.Spell:
                    result = _cardTypeSpell;
                    break;
                case CardCategory.Support:
                    result = _cardTypeSupport;
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Single-type form of the list overload; the category comes from
    /// FilterUtilities.GetCategoryFromType.
    /// </summary>
    public Sprite GetCardTypeIcon(CardType cardType, PRIDEREN.Data.Rarity rarity = PRIDEREN.Data.Rarity.Common)
    {
        CardCategory category = FilterUtilities.GetCategoryFromType(cardType);
        return GetCardTypeIcon(category, rarity);
    }
    
    /// <summary>
    /// Maps rarity to its inspector color; any value outside the five cases keeps _commonColor.
    /// </summary>
    public Color GetRarityColor(PRIDEREN.Data.Rarity rarity)
    {
        Color result = _commonColor;
        switch (rarity)
        {
            case PRIDEREN.Data.Rarity.Common:
                result = _commonColor;
                break;
            case PRIDEREN.Data.Rarity.Uncommon:
                result = _uncommonColor;
                break;
            case PRIDEREN.Data.Rarity.Rare:
                result = _rareColor;
                break;
            case PRIDEREN.Data.Rarity.Mythic:
                result = _mythicColor;
                break;
            case PRIDEREN.Data.Rarity.Masterpiece:
                result = _masterpieceColor;
                break;
        }
        return result;
    }

    /// <summary>
    /// Returns the inspector tint for the five colors and Colorless; any other ManaColor value
    /// falls through to white.
    /// </summary>
    public Color GetManaColor(PRIDEREN.Data.ManaColor color)
    {
        switch (color)
        {
            case ManaColor.White:
                return _whiteColor;
            case ManaColor.Blue:
                return _blueColor; 
            case ManaColor.Black:
                return _blackColor; 
            case ManaColor.Red:
                return _redColor;
            case ManaColor.Green:
                return _greenColor;
            case ManaColor.Colorless:
                return _colorlessColor;
        }
        return Color.white;
    }

    /// <summary>
    /// Same cases as GetManaColor, but other values give null rather than a default sprite, so
    /// callers must handle a missing icon.
    /// </summary>
    public Sprite GetManaIcon(PRIDEREN.Data.ManaColor color)
    {
        switch (color)
        {
            case ManaColor.White:
                return _whiteMana;
            case ManaColor.Blue:
                return _blueMana;
            case ManaColor.Black:
                return _blackMana;
            case ManaColor.Red:
                return _redMana;
            case ManaColor.Green:
                return _greenMana;
            case ManaColor.Colorless:
                return _colorlessMana;
        }
        return null;
    }

    /// <summary>
    /// Looks up the prefab by the effect's exact runtime class and spawns a pooled copy; an
    /// unmatched effect returns null without spawning. effect must not be null, and Start must
    /// already have built _effectSwitch.
    /// </summary>
    public Transform CreateEffectIcon(IEffect effect)
    {
        GameObject fab = null;
        if (!_effectSwitch.TryGetValue(effect.GetType(), out fab))
        {
            return null;
        }

        // Spawns from the pool named by Constants.kIconsPoolName, which must already exist in
        // PoolManager.Pools; the spawned Transform is handed to the caller.
        var instance = PoolManager.Pools[Constants.kIconsPoolName].Spawn(fab).gameObject;
        return instance.transform;
    }

    /// <summary>
    /// Returns the shared prefab rather than a spawned copy, or null when the type has no entry.
    /// </summary>
    public GameObject GetEffectIcon(EvergreenType type)
    {
        // This rebuilds every table, not only _evergreenSwitch.
        if(_evergreenSwitch == null)
        {
            // Call start directly so if we get an icon from one of the other components 
            // during init the switch will exist.
            Start();
        }

        GameObject fab = null;
        if (!_evergreenSwitch.TryGetValue(type, out fab))
        {
            return null;
        }
        return fab;
    }
    /// <summary>
    /// Same pooled spawn as the IEffect overload, but the prefab comes from GetEffectIcon, so this
    /// also works before Unity has run Start.
    /// </summary>
    public Transform CreateEffectIcon(EvergreenType type)
    {
        var fab = GetEffectIcon(type);
        if (fab == null)
        {
            return null;
        }

        var instance = PoolManager.Pools[Constants.kIconsPoolName].Spawn(fab).gameObject;
        return instance.transform;
    }

    /// <summary>
    /// Spawns the Ascend or Hexproof prefab from the icon pool; any other state returns null. Needs
    /// Start to have run.
    /// </summary>
    public Transform CreatePlaneswalkerStateIcon(PlaneswalkerState effect)
    {
        GameObject fab = null;
        if (!m_dPlaneswalkerStateSwitch.TryGetValue(effect, out fab))
        {
            return null;
        }

        var instance = PoolManager.Pools[Constants.kIconsPoolName].Spawn(fab).gameObject;
        return instance.transform;
    }

    /// <summary>
    /// Spawns _defaultIcon from the icon pool, with no lookup and no null check.
    /// </summary>
    public Transform CreateDefaultAbilityIcon()
    {
        var instance = PoolManager.Pools[Constants.kIconsPoolName].Spawn(_defaultIcon).gameObject;
        return instance.transform;
    }

    public Sprite GetAutoCastIcon()
    {
        return _autoCastIcon;
    }

    /// <summary>
    /// Collapses the card's types to one category first. Any category other than Creature or
    /// Support, unknown ones included, gets the spell sprite.
    /// </summary>
    public Sprite GetNoTargetIcon(List<CardType> cardTypes)
    {
        var cat = FilterUtilities.GetCategoryFromTypes(cardTypes);        
        if(cat == CardCategory.Creature)
        {
            return _noTargetIconCreature;
        }
        else if(cat == CardCategory.Support)
        {
            return _noTargetIconSupport;
        }
        else 
        {
            return _noTargetIconSpell;
        }
    }
    /// <summary>
    /// Same rule as the list overload, for callers that already hold the category.
    /// </summary>
    public Sprite GetNoTargetIcon(CardCategory category)
    {
        if (category == CardCategory.Creature)
        {
            return _noTargetIconCreature;
        }
        else if (category == CardCategory.Support)
        {
            return _noTargetIconSupport;
        }
        else
        {
            return _noTargetIconSpell;
        }
    }

    public Sprite GetTransparentSprite()
    {
        return _transparentSprite;
    }

    public Texture GetTransparentTexture()
    {
        return _transparentTexture;
    }

    /// <summary>
    /// Returns the series' masterpiece border, or _setsDefault.Icon when the series has none. That
    /// fallback is a set symbol, so a series such as Origins gets the default set sprite instead of
    /// a border.
    /// </summary>
    public Sprite GetMasterpieceBorderForSerie(SeriesType serie)
    {
        Sprite result = _setsDefault.Icon;
        if (_masterpieceBorderSwitch.ContainsKey(serie))
        {
            result = _masterpieceBorderSwitch[serie];
        }

        return result;
    }

    /// <summary>
    /// Same fallback as the border lookup: an unlisted series, for example BFZ, returns
    /// _setsDefault.Icon.
    /// </summary>
    public Sprite GetMasterpieceIconForSerie(SeriesType serie)
    {
        Sprite result = _setsDefault.Icon;
        if (_masterpieceIconSwitch.ContainsKey(serie))
        {
            result = _masterpieceIconSwitch[serie];
        }

        return result;
    }

    /// <summary>
    /// Reads the shared SetIcons entry. For example, TransformsXLN resolves to _setXln and returns
    /// its Icon, while an unlisted series uses _setsDefault.
    /// </summary>
    public Sprite GetSpriteForSerie(SeriesType serie)
    {
        SetIcons result = _setsDefault;
        if(_setsSwitch.ContainsKey(serie))
        {
            result = _setsSwitch[serie];
        }

        return result.Icon;
    }

    /// <summary>
    /// Same resolution as GetSpriteForSerie, but returns the entry's Logo texture.
    /// </summary>
    public Texture GetLogoForSerie(SeriesType serie)
    {
        SetIcons result = _setsDefault;
        if (_setsSwitch.ContainsKey(serie))
        {
            result = _setsSwitch[serie];
        }

        return result.Logo;
    }

    /// <summary>
    /// Maps reward kinds to sprites; any reward kind not listed here returns null.
    /// </summary>
    public Sprite GetRewardIcon(RewardType rewardType)
    {
        Sprite icon = null;
        switch (rewardType)
        {
            case RewardType.CurrencySoft:
                icon = _softCurrencyIcon;
                break;
            case RewardType.CurrencyHard:
                icon = _hardCurrencyIcon;
                break;
            case RewardType.CurrencyElite:
                icon = _eliteCurrencyIcon;
                break;
            case RewardType.UniqueCard:
                icon = _cardRewardIcon;
                break;
            case RewardType.Planeswalker:
                icon = _planeswalkerIcon;
                break;
            case RewardType.BoxProduct:
                icon = _boxProductIcon;
                break;
            // Claimable rewards share the box product sprite.
            case RewardType.ClaimableReward:
                icon = _boxProductIcon;
                break;
            case RewardType.FavoriteDeckSlot:
                icon = _favoriteDeckIcon;
                break;
        }

        return icon;
    }

    /// <summary>
    /// The reward's icon as its texture and the icon's area in it; no icon gives no texture.
    /// </summary>
    public Texture2D GetRawRewardIcon(RewardType rewardType, out Rect spriteRect)
    {
        Sprite icon = GetRewardIcon(rewardType);
        // Sprite.rect is measured in texture pixels, so a caller drawing from an atlas must crop
        // with it; the empty Rect goes with a null texture.
        spriteRect = icon != null ? icon.rect : new Rect();
        return icon != null ? icon.texture : null;
    }

    /// <summary>
    /// Named like methods, but these are read-only properties.
    /// </summary>
    public Sprite GetDisplayStandardIcon { get { return _displayStandardIcon; } }
    public Sprite GetDisplayListIcon { get { return _displayListIcon; } }

    /// <summary>
    /// Hands out the serialized array itself, so writing into it changes what every caller sees.
    /// </summary>
    public Texture[] TopGuildIcons { get { return _topGuildIcons; } }

    /// <summary>
    /// TryGetValue leaves null on a miss, so an unknown vault type gives no background. Requires
    /// Start to have run.
    /// </summary>
    public Sprite GetBoosterBackground(ProductVaultType vaultType) {
        Sprite result = null;
        _packBackgroundSwitch.TryGetValue(vaultType, out result);
        return result;
    }

    /// <summary>
    /// On a miss TryGetValue yields default(Color), with all channels zero, so an unknown vault
    /// type comes back fully transparent.
    /// </summary>
    public Color GetBoosterColor(ProductVaultType vaultType) {
        Color result;
        _vaultColorSwitch.TryGetValue(vaultType, out result);
        return result;
    }

    /// <summary>
    /// Null for any currency not in _currencySwitch.
    /// </summary>
    public Sprite GetCurrencyIcon(CurrencyType currency) {
        Sprite result = null;
        _currencySwitch.TryGetValue(currency, out result);
        return result;
    }

    public Color GetCurrencyColor(CurrencyType currency) {
        Color result = Color.white;
        // On a miss TryGetValue overwrites result with default(Color), so an unlisted currency
        // comes back as transparent black.
        _currencyColorSwitch.TryGetValue(currency, out result);
        return result;
    }
}
