/*
 * Wraps a card's static data as a Unity component and answers rule questions about it: its
 * category, subtypes, evergreen keywords, tags, rarity and split-card sides. Most answers are read
 * live from sibling components on the same game object, such as Castable, Mana, Stats and the
 * keyword effect components, so adding or removing one of those changes the answer at once. The
 * SatisfiesFilter overloads turn filter data into pass/fail checks built on the Contains* helpers,
 * and most of them let a null or empty filter pass. The event card, vanguard and raid answers are
 * cached on first use, and split-card lookups depend on Start having run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using PRIDEREN.Controller;
using PRIDEREN.Effects;
using PRIDEREN.Data;
using PRIDEREN.Service;
using Solmevio.Utils.Extensions;

namespace PRIDEREN.Model
{
public class Card : DataModelBase<CardData>, PRIDEREN.Selectors.ISortableTarget
{
    /// <summary>
    /// Runtime id set in Awake from the shared counter; filters by card id compare _staticID
    /// instead.
    /// </summary>
    protected string _id;
    protected string _staticID;
    protected PlayerController _owner;
    protected Castable _castable = null;
    protected Mana _mana = null;
    protected LocationType _location = LocationType.None;
    private LocationType _previousLocation = LocationType.None;
    private DiscardEvent _onDiscard = new DiscardEvent();
    private DealDamageEvent _onDealDamage = new DealDamageEvent();
    /// <summary>
    /// Null means not computed yet; once IsRaidable, IsEventCard or IsVanguard fills one, nothing
    /// in this class clears it, so later component changes are not reflected.
    /// </summary>
    private bool? m_bRaidable = null;
    private bool? m_bRaidableAfterCast = null;
    private bool? m_bIIsEventCard = null;
    private bool? m_bIsVanguard = null;
    private bool m_bAlreadyDestroyed = false;
    /// <summary>
    /// Subtypes added for the card's lifetime through AddPermanentExtraSubtype; the list never
    /// repeats an entry or one already in the data.
    /// </summary>
    private List<CardSubType> _permanentExtraSubtypes = new List<CardSubType>();
    /// <summary>
    /// Set in Start by SplitCard_Start; until then the card reports that it is not split.
    /// </summary>
    private SplitCard m_pSplitCard = null;

    public bool IsBeingCleared { get; set; }

    public PlayerController Owner { get { return _owner; } set { _owner = value; } }
    /// <summary>
    /// Found by walking up the hierarchy, so it follows the card when it is parented under another
    /// player, while Owner changes only through its setter.
    /// </summary>
    public PlayerController Controller { get { return GetComponentInParent<PlayerController>(); } }
    /// <summary>
    /// Cached once found; while the component is missing, each access calls GetComponent again.
    /// </summary>
    public Castable Castable { get { if (null == _castable) { _castable = GetComponent<Castable>(); } return _castable; } }
    public Mana Mana { get { if (null == _mana) { _mana = GetComponent<Mana>(); } return _mana; } }
    public string Id { get { return _id; } }
    public string StaticID { get { return _staticID; } set { _staticID = value; } }
    
    public DiscardEvent OnDiscard { get { return _onDiscard; } }
    public DealDamageEvent OnDealDamage { get { return _onDealDamage; } }

    /// <summary>
    /// Static, so one counter is shared by every Card; each Awake takes its next value as the id
    /// string.
    /// </summary>
    private static AutoNumber _idGenerator = new AutoNumber(0);

    /// <summary>
    /// FilterUtilities reduces the whole Types list to a single category, and these category
    /// properties compare against it.
    /// </summary>
    public bool IsCreature { get { return FilterUtilities.GetCategoryFromTypes(_data.Types) == CardCategory.Creature; } }
    public bool IsSupport { get { return FilterUtilities.GetCategoryFromTypes(_data.Types) == CardCategory.Support; } }
    public bool IsSpell { get { return FilterUtilities.GetCategoryFromTypes(_data.Types) == CardCategory.Spell; } }
    /// <summary>
    /// A Saga or Artifact subtype is enough on its own, since it is checked first; otherwise the
    /// card needs Legendary plus the support, creature or spell category, so a legendary land with
    /// neither subtype is not historic.
    /// </summary>
    public bool IsHistoric
    {
        get
        {
            if (ContainsAnySubType(new List<CardSubType>() { CardSubType.Saga, CardSubType.Artifact }))
                return true;

            if (HasAllEvergreens(new List<EvergreenType>() { EvergreenType.Legendary }))
            {
                if (IsSupport || IsCreature || IsSpell)
                    return true;
            }

            return false;
        }
    }
    public bool IsLand { get { return FilterUtilities.GetCategoryFromTypes(_data.Types) == CardCategory.Land; } }
    /// <summary>
    /// Token and copy status come only from attached components, not from the card data.
    /// </summary>
    public bool IsToken { get { return null != GetComponent<Token>(); } }
    public bool IsCopy { get { return null != GetComponent<CopyEffect>(); } }
    public bool IsEventCard 
    {
        get 
        {
            if (!m_bIIsEventCard.HasValue)
                m_bIIsEventCard = GetComponent<EventCard>() != null;
            return m_bIIsEventCard.Value;
        }
    }
    public bool AlreadyDestroyed { get { return m_bAlreadyDestroyed; } set { m_bAlreadyDestroyed = value; } }

    public bool ShowFlashPopup
    {
        get
        {
            // It's important to check Castable.AutoCastEnabled first, otherwise the castable will still flash for the auto cast enabled cards
            return this.Castable != null && !this.Castable.AutoCastEnabled
                && this.Castable.IsReadyToCast
                && this.Castable.HasValidTarget
                && this.HasAnyEvergreens(new EvergreenType[] { EvergreenType.Flash })
                && !this.HasComponent<LoseFlash>();
        }
    }
    public bool CantReinforce { get { return this.Data.CantReinforce; } }
    public bool IsReinforced()
    {
        return GetComponent<Reinforced>() != null;
    }

    public LocationType Location { get { return _location; } set { _location = value; } }
    /// <summary>
    /// Builds a new list on every call, in order: data subtypes, then permanent extras, then
    /// subtypes from ExtraSubtype components, skipping duplicates; callers can change the returned
    /// list without touching the card.
    /// </summary>
    public List<CardSubType> SubTypes
    {
        get
        {
            List<CardSubType> _cardSubTypes = new List<CardSubType>();

            if (this.Data.SubTypes != null)
                _cardSubTypes.AddRange(this.Data.SubTypes);

            // Permanent extra subtypes
            for (int i = 0; i < _permanentExtraSubtypes.Count; i++)
            {
                if(!_cardSubTypes.Contains(_permanentExtraSubtypes[i]))
                    _cardSubTypes.Add(_permanentExtraSubtypes[i]);
            }

            // Temporary (persistent/component) extra subtypes
            ExtraSubtype[] extraSubTypes = this.GetComponents<ExtraSubtype>();
            for (int i = 0; i < extraSubTypes.Length; i++)
            {
                if (!_cardSubTypes.Contains(extraSubTypes[i].SubType))
                    _cardSubTypes.Add(extraSubTypes[i].SubType);
            }

            return _cardSubTypes;
        }
    }
    /// <summary>
    /// A split card's back side that has a source card returns the source; other split cards and
    /// all non-split cards return themselves.
    /// </summary>
    public Card GetAbilityCard()
    {
        Card pRet = GetSplitCardAbilityCard();
        if (pRet == null)
            pRet = this;

        return pRet;
    }

    private void Awake()
    {
        _id = _idGenerator.Next().ToString();
        _location = LocationType.None;
    }

    private void Start()
    {
        SplitCard_Start();
    }

    /// <summary>
    /// With containsAll false it returns true at the first listed type the card has; with it true
    /// it returns false at the first one missing. Example: [Creature, Land] against a card whose
    /// types are only Creature gives true for any and false for all. A null or empty list passes in
    /// both modes.
    /// </summary>
    public bool ContainsAnyType(List<CardType> types, bool containsAll = false)
    {
        if (null == types || types.Count <= 0)
            return true;

        for (int i = 0; i < types.Count; i++)
        {
            if (_data.Types.Contains(types[i]))
            {
                if (!containsAll)
                    return true;
            }
            else
            {
                if (containsAll)
                    return false;
            }
        }

        if (containsAll)
            return true;

        return false;
    }
    /// <summary>
    /// Tags are compared case-insensitively after null or empty entries are dropped; a list that is
    /// null, or empty once filtered, passes. The result is true when any remaining tag equals one
    /// of the card's data tags.
    /// </summary>
    public bool ContainsAnyTag(List<string> tags, bool containsAll = false)
    {
        if (null == tags)
            return true;

        // Remove empty tags to avoid issues
        List<string> empty_and_whitespace_removed_tags_list = new List<string>();
        for (int i = 0; i < tags.Count; i++)
        {
            if (!string.IsNullOrEmpty(tags[i]))
                empty_and_whitespace_removed_tags_list.Add(tags[i]);
        }
        if (empty_and_whitespace_removed_tags_list.Count <= 0)
            return true;

        bool bResult = false;
        for (int i = 0; i < empty_and_whitespace_removed_tags_list.Count; i++)
        {
            for (int j = 0; j < this.Data.Tags.Count; j++)
            {
                // The break only leaves the inner loop; later outer passes keep the true result
                // because of the OR.
                bResult |= (this.Data.Tags[j].Equals(empty_and_whitespace_removed_tags_list[i], StringComparison.InvariantCultureIgnoreCase));
                if (bResult)
                    break; // no need to continue looping
            }
        }

        return bResult;
    }
    /// <summary>
    /// Same rules as ContainsAnyType but tested against SubTypes, so permanent and component extras
    /// count; the list is fetched once because SubTypes rebuilds it on each read.
    /// </summary>
    public bool ContainsAnySubType(List<CardSubType> types, bool containsAll = false)
    {
        if (null == types || types.Count <= 0)
            return true;

        List<CardSubType> cardSubTypes = SubTypes;

        for (int i = 0; i < types.Count; i++)
        {
            if (cardSubTypes.Contains(types[i]))
            {
                if (!containsAll)
                    return true;
            }
            else
            {
                if (containsAll)
                    return false;
            }
        }

        if (containsAll)
            return true;

        return false;
    }
    public bool ContainsAnyEvergreenType(List<EvergreenType> types, bool containsAll = false)
    {
        if (null == types || types.Count <= 0)
            return true;

        for (int i = 0; i < types.Count; i++)
        {
            // Each keyword maps to an effect component type through EffectUtility, and it counts
            // as present when a component of that type is attached.
            Type evergreenType = EffectUtility.GetTypeFromEvergreen(types[i]);

            if (null != gameObject.GetComponent(evergreenType))
            {
                if (!containsAll)
                    return true;
            }
            else
            {
                if (containsAll)
                    return false;
            }
        }

        if (containsAll)
            return true;

        return false;
    }

    /// <summary>
    /// These flags each test for one effect component attached to this game object.
    /// </summary>
    public bool HasCantBeDrained
    {
        get
        {
            return (null != GetComponent<CantBeDrained>());
        }
    }

    public bool HasModifyCost
    {
        get
        {
            return (null != GetComponent<ModifyCost>());
        }
    }

    public bool HasStoredMana
    {
        get
        {
            return (null != GetComponent<HasStoredMana>());
        }
    }

    public bool HasPreventRaiseManaCost
    {
        get
        {
            return (null != GetComponent<PreventRaiseManaCost>());
        }
    }

    public bool IsDisabled
    {
        get
        {
            return (null != GetComponent<Disabled>());
        }
    }

    public bool HasDevoid
    {
        get
        {
            return (null != GetComponent<Devoid>());
        }
    }

    public bool HasCantEnterBattlefield
    {
        get
        {
            return (null != GetComponent<CantEnterBattlefieldEffect>());
        }
    }

    public bool HasCantBeDestroyed
    {
        get
        {
            return (null != GetComponent<CantBeDestroyed>());
        }
    }

    public bool HasCantBeExiled
    {
        get
        {
            return (null != GetComponent<CantBeExiled>());
        }
    }

    public bool HasMadness
    {
        get
        {
            return (null != GetComponent<Madness>());
        }
    }

    public LocationType PreviousLocation { get { return _previousLocation; } set { _previousLocation = value; } }

    /// <summary>
    /// A null or empty id passes every card; otherwise only cards with the same StaticID pass.
    /// </summary>
    public bool SatisfiesFilter(string filterCardId)
    {
        bool bRet = true;
        if (!string.IsNullOrEmpty(filterCardId) && StaticID != filterCardId)
        { // If the card id is not empty or null then check it otherwise dont check
            bRet = false;
        }
        return bRet;
    }

    /// <summary>
    /// Unlike the other overloads, LocationType.None rejects every card rather than passing; any
    /// other value must equal PreviousLocation.
    /// </summary>
    public bool SatisfiesFilter(LocationType ePreviousLocation)
    {
        if (ePreviousLocation != LocationType.None)
        {
            return this.PreviousLocation == ePreviousLocation;
        }
        return false;
    }

    /// <summary>
    /// Any value other than Historic or NotHistoric passes every card.
    /// </summary>
    public bool SatisfiesFilter(HistoricFilterType eHistoricFilter)
    {
        if (eHistoricFilter == HistoricFilterType.Historic)
        {
            return IsHistoric;
        }
        else if (eHistoricFilter == HistoricFilterType.NotHistoric)
        {
            return !IsHistoric;
        }

        return true;
    }

    /// <summary>
    /// Castable is read without a null check, so this overload and the ready-to-cast one expect a
    /// Castable component on the card.
    /// </summary>
    public bool SatisfiesFilter(AutoCastFilterType eAutoCastFilterType)
    {
        if (eAutoCastFilterType == AutoCastFilterType.Enabled)
        {
            return this.Castable.AutoCastEnabled;
        }
        else if (eAutoCastFilterType == AutoCastFilterType.Disabled)
        {
            return !this.Castable.AutoCastEnabled;
        }

        return true;
    }

    /// <summary>
    /// Ready means ready to cast and having a valid target; NotReadyToCast is its exact negation,
    /// so exactly one of the two holds.
    /// </summary>
    public bool SatisfiesFilter(ReadyToCastFilterType eReadyToCastFilterType)
    {
        if (eReadyToCastFilterType == ReadyToCastFilterType.ReadyToCast)
        {
            return this.Castable.IsReadyToCast && this.Castable.HasValidTarget;
        }
        else if(eReadyToCastFilterType == ReadyToCastFilterType.NotReadyToCast)
        {
            return !this.Castable.IsReadyToCast || !this.Castable.HasValidTarget;
        }

        return true;
    }

    /// <summary>
    /// Totals come from every StatsModifier plus the counters on Stats. Example: modifiers of +2/+0
    /// and counters of 0/-1 give totals 2 and -1, so the card is both Buffed and Nerfed and fails
    /// NotBuffed and NotNerfed.
    /// </summary>
    public bool SatisfiesFilter(BuffedFilterType eBuffedFilterType)
    {
        int totalPowerModification = 0;
        int totalToughnessModification = 0;

        StatsModifier[] statsModifiers = GetComponents<StatsModifier>();
        if (null != statsModifiers)
        {
            for(int i = 0; i < statsModifiers.Length; i++)
            {
                StatsModifier pStatsModifier = statsModifiers[i];

                totalPowerModification += pStatsModifier.Power;
                totalToughnessModification += pStatsModifier.Toughness;
            }
        }

        Stats pCardStats = GetComponent<Stats>();
        if (pCardStats != null)
        {
            totalPowerModification += pCardStats.CounterPower;
            totalToughnessModification += pCardStats.CounterToughness;
        }

        if (eBuffedFilterType == BuffedFilterType.Buffed)
        {
            return totalPowerModification > 0 || totalToughnessModification > 0;
        }
        else if (eBuffedFilterType == BuffedFilterType.NotBuffed)
        {
            return totalPowerModification <= 0 && totalToughnessModification <= 0;
        }
        else if (eBuffedFilterType == BuffedFilterType.Nerfed)
        {
            return totalPowerModification < 0 || totalToughnessModification < 0;
        }
        else if (eBuffedFilterType == BuffedFilterType.NotNerfed)
        {
            return totalPowerModification >= 0 && totalToughnessModification >= 0;
        }

        return true;
    }

    /// <summary>
    /// Non rejects a card having any listed type, And needs all of them, and any other operator
    /// needs at least one; a null filter or empty list passes. The tag and subtype overloads below
    /// use the same operator rules.
    /// </summary>
    public bool SatisfiesFilter(CardTypeFilterData data)
    {
        if (null == data)
            return true;

        if (null == data.CardTypes || data.CardTypes.Count <= 0)
            return true;

        switch (data.Operator)
        {
            case BooleanOperator.Non:
                {
                    if (ContainsAnyType(data.CardTypes))
                        return false;
                }
                break;
            case BooleanOperator.And:
                {
                    if (!ContainsAnyType(data.CardTypes, true))
                        return false;
                }
                break;
            default:
                {
                    if (!ContainsAnyType(data.CardTypes))
                        return false;
                }
                break;
        }

        return true;
    }
    public bool SatisfiesFilter(CardTagFilterData data)
    {
        if (null == data)
            return true;

        if (null == data.Tags || data.Tags.Count <= 0)
            return true;

        switch (data.Operator)
        {
            case BooleanOperator.Non:
                {
                    if (ContainsAnyTag(data.Tags))
                        return false;
                }
                break;
            case BooleanOperator.And:
                {
                    if (!ContainsAnyTag(data.Tags, true))
                        return false;
                }
                break;
            default:
                {
                    if (!ContainsAnyTag(data.Tags))
                        return false;
                }
                break;
        }

        return true;
    }
    public bool SatisfiesFilter(CardSubTypeFilterData data)
    {
        if (null == data)
            return true;

        if (null == data.CardSubTypes || data.CardSubTypes.Count <= 0)
            return true;

        switch(data.Operator)
        {
            case BooleanOperator.Non:
                {
                    if (ContainsAnySubType(data.CardSubTypes))
                        return false;
                }
                break;
            case BooleanOperator.And:
                {
                    if (!ContainsAnySubType(data.CardSubTypes, true))
                        return false;
                }
                break;
            default:
                {
                    if (!ContainsAnySubType(data.CardSubTypes))
                        return false;
                }
                break;
        }

        return true;
    }
    public bool SatisfiesFilter(EvergreenTypeFilterData data)
    {
        if (null == data)
            return true;

        // With no keywords listed, every card passes except a vanguard that is currently on the
        // battlefield.
        if (null == data.EvergreenTypes || data.EvergreenTypes.Count <= 0)
        {
            // Vanguards don't have the default implicit vanguard behaviour when in the Battlefield location
            if (IsVanguard() && Location == LocationType.Battlefield)
                return false;
        	
            return true;
        }
            
        switch(data.Operator)
        {
            case BooleanOperator.Non:
                {
                    if (ContainsAnyEvergreenType(data.EvergreenTypes))
                        return false;
                }
                break;
            case BooleanOperator.And:
                {
                    if (!ContainsAnyEvergreenType(data.EvergreenTypes, true))
                        return false;
                }
            break;
            default:
            {
                if (!ContainsAnyEvergreenType(data.EvergreenTypes))
                    return false;
            }
            break;
        }

        return true;
    }

    /// <summary>
    /// Compares StaticID, so every instance of the excluded card is rejected, not just that object.
    /// </summary>
    public bool SatisfiesFilter(bool bExcludesCard, Card pCardToExclude)
    {
        bool bRet = true;
        if (bExcludesCard && null != pCardToExclude && pCardToExclude.StaticID == this.StaticID)
        {
            bRet = false;
        }

        return bRet;
    }

    /// <summary>
    /// Passes when no comparison is given; otherwise the comparison checks
    /// Mana.ConvertedCastingCost, the current cost rather than the data's base cost, with the
    /// ability event data passed along.
    /// </summary>
    public bool SatisfiesFilterConvertedCost(ComparisonValue pComparison, Abilities.AbilityEventData pAbilityEventData)
    {
        bool bRet;

        if (pComparison != null)
        {
            if (pComparison.Check(this.Mana.ConvertedCastingCost, pAbilityEventData))
            {
                bRet = true;
            }
            else
            {
                bRet = false;
            }
        }
        else
        {
            bRet = true;
        }

        return bRet;
    }

    /// <summary>
    /// A trigger whose source card has a Disabled component is treated as inactive and returns
    /// null, the same as when no trigger of type T is attached.
    /// </summary>
    public T GetActiveReplacementTrigger<T>() where T : ReplacementTriggerBase
    {
        T trigger = this.GetComponent<T>();
        if (trigger == null)
        {
            return null;
        }

        if(null != trigger.SourceCard && trigger.SourceCard.IsDisabled)
        {
            return null;
        }

        return trigger;
    }

    /// <summary>Returns whether or not the card has any of the evergreen types in the list</summary>
    public bool HasAnyEvergreens(List<EvergreenType> evergreenTypes)
    {
        // A null or empty list counts as a match, so an empty keyword filter passes.
        if (null == evergreenTypes)
            return true;

        if(evergreenTypes.Count == 0)
            return true;

        for (int i = 0; i < evergreenTypes.Count; i++)
        {
            Type evergreenType = EffectUtility.GetTypeFromEvergreen(evergreenTypes[i]);

            if (null != GetComponent(evergreenType))
                return true;
        }

        return false;
    }

    /// <summary>Returns whether or not the card has any of the evergreen types in the array</summary>
    public bool HasAnyEvergreens(params EvergreenType[] evergreenTypes)
    {
        if (null == evergreenTypes)
            return true;

        if (evergreenTypes.Length == 0)
            return true;

        for (int i = 0; i < evergreenTypes.Length; i++)
        {
            Type evergreenType = EffectUtility.GetTypeFromEvergreen(evergreenTypes[i]);

            if (null != GetComponent(evergreenType))
                return true;
        }

        return false;
    }

    /// <summary>Returns whether or not the card has all of the evergreen types in the list</summary>
    public bool HasAllEvergreens(List<EvergreenType> evergreenTypes)
    {
        // A null or empty list also counts as having all keywords; otherwise the first missing
        // component returns false.
        if (null == evergreenTypes)
            return true;

        if (evergreenTypes.Count == 0)
            return true;

        for (int i = 0; i < evergreenTypes.Count; i++)
        {
            Type evergreenType = EffectUtility.GetTypeFromEvergreen(evergreenTypes[i]);

            if (null == GetComponent(evergreenType))
                return false;
        }

        return true;
    }

    /// <summary>
    /// A null or empty rarity set passes; otherwise the data rarity must equal one of the values.
    /// </summary>
    public bool HasRarity(params Rarity[] eRarities)
    {
        if (null == eRarities || eRarities.Length <= 0)
            return true;

        for (int i = 0; i < eRarities.Length; i++)
        {
            if (this.Data.Rarity == eRarities[i])
                return true;
        }

        return false;
    }

    public bool HasRarity(List<Rarity> eRarities)
    {
        if (null == eRarities || eRarities.Count <= 0)
            return true;

        for (int i = 0; i < eRarities.Count; i++)
        {
            if (this.Data.Rarity == eRarities[i])
                return true;
        }

        return false;
    }

    /// <summary>
    /// Subtypes the data already has are ignored, so the extras list only holds real additions.
    /// </summary>
    public void AddPermanentExtraSubtype(CardSubType subtype)
    {
        if (_data.SubTypes != null && _data.SubTypes.Contains(subtype))
            return; // The card already has this subtype by default

        if (!_permanentExtraSubtypes.Contains(subtype))
            _permanentExtraSubtypes.Add(subtype);
    }
    /// <summary>
    /// Goes through AddPermanentExtraSubtype, so this card's own data subtypes and existing extras
    /// are not duplicated.
    /// </summary>
    public void CopyPermanentExtraSubtypes(Card other)
    {
        for (int i = 0; i < other._permanentExtraSubtypes.Count; i++)
        {
            AddPermanentExtraSubtype(other._permanentExtraSubtypes[i]);
        }
    }

    public bool IsVanguard()
    {
        if(!m_bIsVanguard.HasValue)
        {
            m_bIsVanguard = HasAnyEvergreens(new EvergreenType[]{ EvergreenType.Vanguard });
        }

        return m_bIsVanguard.Value;
    }

    /// <summary>
    /// Can be raided if we look at the data.
    /// Make sure to use this method instead of accessing m_bRaidable directly.
    /// </summary>
    public bool IsRaidable()
    {
        // One pass over all Ability components fills both caches; IsRaidableAfterCast relies on
        // this call to give m_bRaidableAfterCast a value.
        if (false == m_bRaidable.HasValue)
        {
            bool bTmpRaidable = false;
            bool bTmpRaidableAfterCast = false;

            Ability[] m_pAbilities = GetComponents<Ability>();

            foreach (var pAbility in m_pAbilities)
            {
                foreach (var pCondition in pAbility.Data.Conditions)
                {
                    // Any ability with a RaidCount condition makes the card raidable; the break
                    // only leaves the condition loop.
                    if (pCondition.Type == ConditionType.RaidCount)
                    {
                        bTmpRaidable = true;
                        break;
                    }
                }

                if (pAbility.Data.TriggerType != TriggerType.OnCastCard && pAbility.Data.TriggerType != TriggerType.OnEnterBattlefield)
                {
                    bTmpRaidableAfterCast = false;
                }
                else
                {
                    bTmpRaidableAfterCast = true;
                }
            }

            m_bRaidable = bTmpRaidable;
            m_bRaidableAfterCast = bTmpRaidableAfterCast;
        }

        return m_bRaidable.Value;
    }

    /// <summary>
    /// Can have an Afterlife if we look at the data.
    /// Make sure to use this method instead of accessing the Ability list directly.
    /// </summary>
    public bool HasAfterlife()
    {
        // Not cached, unlike IsRaidable: each call scans the Ability components and stops at the
        // first one with an OnAfterlife trigger.
        bool bTmpAfterlife = false;

        Ability[] m_pAbilities = GetComponents<Ability>();

        foreach (var pAbility in m_pAbilities)
        {
            if(pAbility.Data.TriggerType == TriggerType.OnAfterlife)
            {
                bTmpAfterlife = true;
                break;
            }
        }

        return bTmpAfterlife;
    }

    /// <summary>
    /// Can be raided, but only after it is cast.
    /// Make sure to use this method instead of accessing the variable m_bRaidableAfterCast directly.
    /// </summary>
    public bool IsRaidableAfterCast()
    {
        // Calling IsRaidable first ensures m_bRaidableAfterCast holds a value before .Value is
        // read; a raidable card always returns false here.
        if (IsRaidable())
            return false;

        return m_bRaidableAfterCast.Value;
    }

    public void OnExiled()
    {
        // Only creatures that have a Creature component pass the exile on to their Stats.
        if(this.IsCreature)
        {
            Creature creature = this.GetComponent<Creature>();
            if(creature != null)
            {
                creature.Stats.OnExiled();
            }
        }
    }

    /// <summary>
    /// Power and converted cost give current values unless bUseBaseStats is set; for example a
    /// creature with base power 2 and current power 3 returns 3, or 2 with base stats. A card with
    /// no Creature or Mana component returns 0, and any other count type logs a warning and returns
    /// 0.
    /// </summary>
    public int GetVariableValue(VariableCountType eVariableCountType, bool bUseBaseStats)
    {
        switch (eVariableCountType)
        {
            case VariableCountType.Power:
                return GetComponent<Creature>() != null ? (!bUseBaseStats ? GetComponent<Creature>().CurrentPower : GetComponent<Creature>().Stats.BasePower) : 0;

            case VariableCountType.NumberOfReinforcements:
                int reinforcementCount = 0;
                ReinforcedTracker pReinforcedEffect = GetComponent<ReinforcedTracker>();
                if (pReinforcedEffect != null)
                {
                    reinforcementCount = pReinforcedEffect.GetReinforcements();
                }
                return reinforcementCount;
            case VariableCountType.ConvertedCost:
                return Mana != null ? (!bUseBaseStats ? Mana.ConvertedCastingCost : Mana.Data.GetConvertedCastingCost()) : 0;

            default:
                Debug.LogWarning("Card does not support sort by: " + eVariableCountType);
                break;
        }

        return 0;
    }

    public bool IsDummySeparator()
    {
        // Compares the game object's name, not any card data.
        return name == ":Separator";
    }

    /******************** BEGIN - Split Card ********************/

    public void SplitCard_Start()
    {
        // Called from Start, so IsSplitCard, GetSplitCard and GetMainCard treat every card as not
        // split until Start has run.
        m_pSplitCard = GetComponent<SplitCard>();
    }

    public bool IsSplitCard()
    {
        if (m_pSplitCard == null)
            return false;

        return true;
    }

    public SplitCard GetSplitCard()
    {
        return m_pSplitCard;
    }

    /// <summary>
    /// Returns null for a non-split card, which GetAbilityCard replaces with this card. For a split
    /// card it asks the main card's SplitCard whether it is the back side; if so and a source
    /// exists, the source supplies the abilities.
    /// </summary>
    private Card GetSplitCardAbilityCard()
    {
        Card pCard = null;
        if(IsSplitCard())
        {
            SplitCard pSplitCard = GetMainCard().GetSplitCard();
            if (pSplitCard.IsBackSide() && pSplitCard.SourceCard != null)
            {
                pCard = pSplitCard.SourceCard;
            }
            else
            {
                pCard = this;
            }
        }

        return pCard;
    }

    /// <summary>
    /// Only a split card whose data transform type is DoubleSidedBack and whose SplitCard has a
    /// source maps to that source; every other card is its own main card.
    /// </summary>
    public Card GetMainCard()
    {
        Card pMainCard = this;
        if (IsSplitCard() && this.Data.TransformType == CardTransformType.DoubleSidedBack)
        {
            if(m_pSplitCard.SourceCard != null)
            {
                pMainCard = m_pSplitCard.SourceCard;
            }
        }

        return pMainCard;
    }

    /******************** END - Split Card ********************/

    /******************** BEGIN - Generic ability ********************/
    protected int m_iSelectedAbilityIndex = 0;

    public void SetSelectedAbilityIndex(int iIndex)
    {
        m_iSelectedAbilityIndex = iIndex;
    }

    public int GetSelectedAbilityIndex()
    {
        return m_iSelectedAbilityIndex;
    }
    /******************** END - Generic ability ********************/

    /*************** BEGIN - GenericEventAbility ****************/
    public bool HasAbilityCharges()
    {
        // True only when a Stats component reports more than zero ability charges; a card without
        // Stats has none.
        bool bHasCharges = false;

        Stats pStats = GetComponent<Stats>();
        if(pStats != null)
        {
            if(pStats.GetAbilityCharges() > 0)
            {
                bHasCharges = true;
            }
        }

        return bHasCharges;
    }
    /*************** END - GenericEventAbility ****************/
}
}
