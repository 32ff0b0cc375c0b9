/*
 * Sorts, classifies and filters card lists for collection and deck-building views, using only
 * static members and no instance state. GetCategoryFromTypes ranks a card's types into one
 * category, and the IsCreature, IsSpell, IsSupport and IsCardUserFacing checks build on it.
 * ApplyFilterOnCardDB and ApplyFilterOnCollectionCards run cards through a CollectionCardFilter:
 * they gather rejected cards in a separate list and remove them afterwards. The first returns a
 * new list and the second changes the caller's list in place. ApplySorting reorders a list in
 * place. GetAllowedSeries, GetCountByTypes and IsCardMastered fetch databases from
 * ApplicationContextProxy.StaticDatabaseLocator on each call.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using Lorrorio.Localization;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds only static members, so every helper can be called without creating an instance.
/// </summary>
public class FilterUtilities
{
    /// <summary>
    /// Changing that list will update displayed types.
    /// </summary>
    public static readonly List<CardType> CreatureCategoryTypes = new List<CardType>() { CardType.Creature };
    /// <summary>
    /// GetCardTypesFromCategory returns these list objects themselves. Readonly fixes only the
    /// reference, so a caller that adds to a returned list changes the shared list for every later
    /// caller.
    /// </summary>
    public static readonly List<CardType> SpellCategoryTypes = new List<CardType>() { CardType.Spell };
    public static readonly List<CardType> SupportCategoryTypes = new List<CardType>() { CardType.Support };

    /// <summary>
    /// IsCardUserFacing rejects any card whose series appears in this list before it looks at
    /// status, transform side or category.
    /// </summary>
    private static readonly List<SeriesType> HiddenSeries = new List<SeriesType>()
                                                            {
                                                                SeriesType.Development,
                                                                SeriesType.Tokens,
                                                                SeriesType.TransformKLD,
                                                                SeriesType.TransformsEMN,
                                                                SeriesType.TransformsSOI,
                                                                SeriesType.TransformsHOU,
                                                                SeriesType.TransformsXLN,
                                                                SeriesType.TransformsRIX,
                                                                SeriesType.TransformsGRN,
                                                                SeriesType.TransformsRNA
                                                            };

    /// <summary>
    /// IsCardUserFacing's second check: a card whose internal status appears here is never shown,
    /// whatever its series or types.
    /// </summary>
    private static readonly List<CardInternalStatus> HiddenStatuses = new List<CardInternalStatus>()
                                                                      {
                                                                          CardInternalStatus.Unused
                                                                      };

    /// <summary>
    /// Maps a category to one of the shared type lists above. Only Creature, Spell and Support have
    /// a list. Land, None and any other value fall through the switch to null, so callers must
    /// handle null.
    /// </summary>
    public static List<CardType> GetCardTypesFromCategory(CardCategory category)
    {
        switch (category)
        {
            case CardCategory.Creature:
                return CreatureCategoryTypes;
            case CardCategory.Spell:
                return SpellCategoryTypes;
            case CardCategory.Support:
                return SupportCategoryTypes;
        }

        // Reached for Land and None, so GetCategoryTypesFromTypes also returns null for a
        // land-only or untyped card.
        return null;
    }

    /// <summary>
    /// Builds the list of series a card may come from. It works in one of two modes, chosen by
    /// FilterSeries first and FilterFormats second. Series mode uses the include list as given, or
    /// DefaultSeries minus the excluded series when the include list is empty. Format mode resolves
    /// the accepted formats in the same way, then collects the series of every card set in those
    /// formats. With neither flag set, the result is an empty list.
    /// </summary>
    public static List<SeriesType> GetAllowedSeries(ElligibilityData pElligibilityData)
    {
        // Starting empty means that when neither FilterSeries nor FilterFormats is set, the empty
        // list is returned unchanged.
        var allowedSeries = new List<SeriesType>();

        if (pElligibilityData.FilterSeries)
        {
            // A non-empty include list wins outright: ExcludeSeries is then never consulted, so
            // the exclusions only trim the default list.
            allowedSeries = pElligibilityData.IncludeSeries;

            if (allowedSeries == null || allowedSeries.Count <= 0)
            {
                allowedSeries = PRIDEREN.Constants.DefaultSeries;

                if (pElligibilityData.ExcludeSeries != null)
                {
                    for (var i = 0; i < pElligibilityData.ExcludeSeries.Count; i++)
                    {
                        allowedSeries.Remove(pElligibilityData.ExcludeSeries[i]);
                    }
                }
            }
        }
        else if (pElligibilityData.FilterFormats)
        {
            // This list holds the formats whose sets are accepted. An empty include list means
            // every format, less the excluded ones.
            var acceptedFormats = pElligibilityData.IncludeFormats;

            if (acceptedFormats == null || acceptedFormats.Count <= 0)
            {
                acceptedFormats = PRIDEREN.Constants.AllFormatTypes;

                if (pElligibilityData.ExcludeFormats != null)
                {
                    for (var i = 0; i < pElligibilityData.ExcludeFormats.Count; i++)
                    {
                        acceptedFormats.Remove(pElligibilityData.ExcludeFormats[i]);
                    }
                }
            }

            // Stays null when the card set database is not registered, and the result is then an
            // empty list even though formats were selected.
            List<CardSetData> sets = null;
            var cardSetDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardSetDatabase>();

            if (cardSetDatabase != null)
            {
                sets = cardSetDatabase.GetAllCardSets();
            }

            if (sets != null)
            {
                foreach (var cardSetData in sets)
                {
                    // The Contains test keeps each series once, even when several sets share it.
                    // Series appear in the order their first matching set is returned. Example:
                    // sets A (format F1, series S1), B (F1, S1) and C (F2, S2) with accepted
                    // formats [F1] give [S1].
                    if (acceptedFormats.Contains(cardSetData.Format) && !allowedSeries.Contains(cardSetData.Series))
                    {
                        allowedSeries.Add(cardSetData.Series);
                    }
                }
            }
        }
        return allowedSeries;
    }

    /// <summary>
    /// Normalizes a type list through its category. [Instant] becomes Spell and then the shared
    /// list [Spell]; [Artifact] becomes [Support]; [Land] becomes Land and then null.
    /// </summary>
    public static List<CardType> GetCategoryTypesFromTypes(List<CardType> types)
    {
        return GetCardTypesFromCategory(GetCategoryFromTypes(types));
    }

    /// <summary>
    /// Checks categories in a fixed priority: Creature, then Spell types, then Support types, then
    /// Land. The first hit decides. Example: [Artifact, Creature] is Creature and [Land,
    /// Enchantment] is Support. An empty list gives None, and a null list throws on the first
    /// Contains.
    /// </summary>
    public static CardCategory GetCategoryFromTypes(List<CardType> types)
    {
        if (types.Contains(CardType.Creature))
        {
            return CardCategory.Creature;
        }
        else if (types.Contains(CardType.Sorcery) || types.Contains(CardType.Instant) || types.Contains(CardType.Spell))
        {
            return CardCategory.Spell;
        }
        else if (types.Contains(CardType.Artifact) || types.Contains(CardType.Enchantment) || types.Contains(CardType.Support))
        {
            return CardCategory.Support;
        }
        else if (types.Contains(CardType.Land))
        {
            return CardCategory.Land;
        }

        return CardCategory.None;
    }

    /// <summary>
    /// Single-type form of GetCategoryFromTypes with the same mapping, so a one-element list and
    /// its element always give the same category.
    /// </summary>
    public static CardCategory GetCategoryFromType(CardType type)
    {
        if (type == CardType.Creature)
        {
            return CardCategory.Creature;
        }
        else if (type == CardType.Sorcery || type == CardType.Instant || type == CardType.Spell)
        {
            return CardCategory.Spell;
        }
        else if (type == CardType.Artifact || type == CardType.Enchantment || type == CardType.Support)
        {
            return CardCategory.Support;
        }
        else if (type == CardType.Land)
        {
            return CardCategory.Land;
        }

        return CardCategory.None;
    }

    /// <summary>
    /// Decides whether a card appears in player-facing lists. It rejects hidden series, then hidden
    /// statuses, then double-sided backs, and finally any card whose category is not Creature,
    /// Spell or Support. Example: a plain land passes the first three checks but fails the last,
    /// because its category is Land.
    /// </summary>
    public static bool IsCardUserFacing(CardData card)
    {
        if (HiddenSeries.Contains(card.Series))
        {
            return false;
        }

        if (HiddenStatuses.Contains(card.InternalStatus))
        {
            return false;
        }

        // Don't show flip side separate
        if (card.TransformType == CardTransformType.DoubleSidedBack)
        {
            return false;
        }

        // Each Is* call recomputes the category, so up to three passes over the type list run
        // here. Only Land and None categories reach false.
        return IsCreature(card.Types) || IsSpell(card.Types) || IsSupport(card.Types);
    }

    /// <summary>
    /// Because of the priority in GetCategoryFromTypes, a card with both Creature and Artifact
    /// types counts as a creature and never as support.
    /// </summary>
    public static bool IsCreature(List<CardType> types)
    {
        return GetCategoryFromTypes(types) == CardCategory.Creature;
    }

    /// <summary>
    /// True only when the types hold no Creature and at least one of Sorcery, Instant or Spell.
    /// </summary>
    public static bool IsSpell(List<CardType> types)
    {
        return GetCategoryFromTypes(types) == CardCategory.Spell;
    }

    /// <summary>
    /// True only when the types hold no Creature and no spell type, but at least one of Artifact,
    /// Enchantment or Support.
    /// </summary>
    public static bool IsSupport(List<CardType> types)
    {
        return GetCategoryFromTypes(types) == CardCategory.Support;
    }

    /// <summary>
    /// Sorts the list in place with List.Sort, which is not a stable sort, so cards that compare
    /// equal may land in any order. Every comparer reads element 0 of Cards or Mana, so those lists
    /// must be non-empty. Empty Stats lists count as 0. A SortingType with no case leaves the list
    /// untouched.
    /// </summary>
    public static void ApplySorting(List<CardDatabaseAsset> cards, SortingType sorting)
    {
        switch (sorting)
        {
            case SortingType.AZ:

                cards.Sort(delegate (CardDatabaseAsset x, CardDatabaseAsset y)
                {
                    CardData cardData1 = x.Cards[0];
                    CardData cardData2 = y.Cards[0];

                    // string.CompareTo uses culture-sensitive ordering of the current culture, so
                    // A-Z order can differ between device languages.
                    return cardData1.Title.CompareTo(cardData2.Title);
                });
                break;

            case SortingType.ZA:

                cards.Sort(delegate (CardDatabaseAsset x, CardDatabaseAsset y)
                {
                    CardData cardData1 = x.Cards[0];
                    CardData cardData2 = y.Cards[0];

                    // Descending order comes from swapping the operands, not from negating the
                    // result.
                    return cardData2.Title.CompareTo(cardData1.Title);
                });
                break;

            case SortingType.CmcAsc:

                cards.Sort(delegate (CardDatabaseAsset x, CardDatabaseAsset y)
                {
                    ManaData manaData1 = x.Mana[0];
                    ManaData manaData2 = y.Mana[0];

                    int i = ManaUtilities.GetCMC(manaData1);
                    int j = ManaUtilities.GetCMC(manaData2);

                    // Ties on converted mana cost fall back to title ascending. Example: "Bolt"
                    // and "Anvil" both at cost 3 order as Anvil, then Bolt.
                    if (i.CompareTo(j) == 0)
                    {
                        return x.Cards[0].Title.CompareTo(y.Cards[0].Title);
                    }
                    return i.CompareTo(j);
                });
                break;

            case SortingType.CmcDesc:

                cards.Sort(delegate (CardDatabaseAsset x, CardDatabaseAsset y)
                {
                    ManaData manaData1 = x.Mana[0];
                    ManaData manaData2 = y.Mana[0];

                    int i = ManaUtilities.GetCMC(manaData1);
                    int j = ManaUtilities.GetCMC(manaData2);

                    // Mirror of CmcAsc: higher cost first, and equal costs ordered by title
                    // descending.
                    if (j.CompareTo(i) == 0)
                    {
                        return y.Cards[0].Title.CompareTo(x.Cards[0].Title);
                    }
                    return j.CompareTo(i);
                });
                break;

            case SortingType.ColorAsc:

                cards.Sort(delegate (CardDatabaseAsset x, CardDatabaseAsset y)
                {
                    ManaData manaData1 = x.Mana[0];
                    ManaData manaData2 = y.Mana[0];

                    // Orders by the color name string from GetCardColorName, so the sequence is
                    // alphabetical by name, not by any color wheel. There is no tiebreak.
                    string colorName1 = ManaUtilities.GetCardColorName(manaData1);
                    string colorName2 = ManaUtilities.GetCardColorName(manaData2);

                    return colorName1.CompareTo(colorName2);
                });
                break;

            case SortingType.ColorDesc:

                cards.Sort(delegate (CardDatabaseAsset x, CardDatabaseAsset y)
                {
                    ManaData manaData1 = x.Mana[0];
                    ManaData manaData2 = y.Mana[0];

                    string colorName1 = ManaUtilities.GetCardColorName(manaData1);
                    string colorName2 = ManaUtilities.GetCardColorName(manaData2);

                    return colorName2.CompareTo(colorName1);
                });
                break;

            case SortingType.PowerAsc:
                cards.Sort(delegate (CardDatabaseAsset x, CardDatabaseAsset y)
                {
                    // A card with no stats entry counts as power 0. Spells therefore sort among
                    // the 0-power creatures.
                    int Power1 = 0;
                    if (x.Stats.Count > 0)
                    {
                        StatsData stats1 = x.Stats[0];
                        Power1 = stats1.Power;
                    }

                    int Power2 = 0;
                    if (y.Stats.Count > 0)
                    {
                        StatsData stats2 = y.Stats[0];
                        Power2 = stats2.Power;
                    }

                    // No title tiebreak here, unlike the cost sorts, so equal powers keep no
                    // defined order.
                    return Power1.CompareTo(Power2);
                });
                break;

            case SortingType.PowerDesc:
                cards.Sort(delegate (CardDatabaseAsset x, CardDatabaseAsset y)
                {
                    int Power1 = 0;
                    if (x.Stats.Count > 0)
                    {
                        StatsData stats1 = x.Stats[0];
                        Power1 = stats1.Power;
                    }

                    int Power2 = 0;
                    if (y.Stats.Count > 0)
                    {
                        StatsData stats2 = y.Stats[0];
                        Power2 = stats2.Power;
                    }

                    return Power2.CompareTo(Power1);
                });
                break;

            case SortingType.ToughnessAsc:
                cards.Sort(delegate (CardDatabaseAsset x, CardDatabaseAsset y)
                {
                    // Same scheme as the power sorts: a missing stats entry counts as toughness 0.
                    int Toughness1 = 0;
                    if (x.Stats.Count > 0)
                    {
                        StatsData stats1 = x.Stats[0];
                        Toughness1 = stats1.Toughness;
                    }

                    int Toughness2 = 0;
                    if (y.Stats.Count > 0)
                    {
                        StatsData stats2 = y.Stats[0];
                        Toughness2 = stats2.Toughness;
                    }

                    return Toughness1.CompareTo(Toughness2);
                });
                break;

            case SortingType.ToughnessDesc:
                cards.Sort(delegate (CardDatabaseAsset x, CardDatabaseAsset y)
                {
                    int Toughness1 = 0;
                    if (x.Stats.Count > 0)
                    {
                        StatsData stats1 = x.Stats[0];
                        Toughness1 = stats1.Toughness;
                    }

                    int Toughness2 = 0;
                    if (y.Stats.Count > 0)
                    {
                        StatsData stats2 = y.Stats[0];
                        Toughness2 = stats2.Toughness;
                    }

                    return Toughness2.CompareTo(Toughness1);
                });
                break;

            case SortingType.CardPowerAsc:
                cards.Sort(delegate (CardDatabaseAsset x, CardDatabaseAsset y)
                {
                    // Compares the CardPower value of the first card data with its own CompareTo;
                    // equal values have no tiebreak.
                    return x.Cards[0].CardPower.CompareTo(y.Cards[0].CardPower);
                });
                break;

            case SortingType.CardPowerDesc:
                cards.Sort(delegate (CardDatabaseAsset x, CardDatabaseAsset y)
                {
                    return y.Cards[0].CardPower.CompareTo(x.Cards[0].CardPower);
                });
                break;
        }
    }

    /// <summary>
    /// Narrows cards in place to those in one of the given series, of exactly the given rarity, and
    /// carrying the given color. ManaColor.Colorless disables the color test rather than asking for
    /// colorless cards. Each surviving card the collection does not own is also appended to
    /// unownedCards, which therefore ends up a subset of cards. Neither list reference is
    /// reassigned.
    /// </summary>
    public static void FilterCardsForSalvageBooster(ref List<CollectionCard> cards, ref List<CollectionCard> unownedCards, Collection collection, List<SeriesType> series, Rarity rarity, ManaColor color)
    {
        // Walking from the end lets RemoveAt drop an entry without shifting the indices still to
        // be visited.
        for (int i = cards.Count - 1; i >= 0; i--)
        {
            var cardEntity = cards[i];

            if (!series.Contains(cardEntity.Data.Series)
                || cardEntity.Data.Rarity != rarity
                || (color != ManaColor.Colorless && !cardEntity.ManaData.HasColor(color)))
            {
                cards.RemoveAt(i);
            }
            else
            {
                // Ownership is looked up by the entity id of the card, not by the collection card
                // object.
                var found = collection.OwnsCardWithStaticId(cardEntity.Entity.Id);

                if (!found)
                {
                    // Because the loop runs backwards, unowned cards are appended in reverse of
                    // their order in cards.
                    unownedCards.Add(cards[i]);
                }
            }
        }
    }

    /// <summary>
    /// Returns a new list holding the cards that pass the filter, and leaves the input list
    /// untouched. A null filter yields a plain copy. Each card runs through a chain of checks, each
    /// guarded by !remove, so the first failing check skips all later ones. The order is: colors,
    /// cost, power and toughness, art id, entity id, tags, rarity, sub-rarity, types, series,
    /// status, subtypes, banding, transform, evergreens, abilities, name, description.
    /// </summary>
    public static List<CardDatabaseAsset> ApplyFilterOnCardDB(List<CardDatabaseAsset> cards, CollectionCardFilter filter)
    {
        if (filter == null)
        {
            return new List<CardDatabaseAsset>(cards);
        }

        List<CardDatabaseAsset> filteredOutCards = new List<CardDatabaseAsset>();

        // A description containing '*' becomes a regular expression by turning each '*' into ".*".
        // Example: "deal*damage" becomes "deal.*damage". Other regex characters in the text keep
        // their regex meaning in that mode. Without '*' the text is used as a plain substring.
        // Case is not changed here; the later match ignores case.
        string maskWithoutCasing = null;
        bool useRegex = false;
        if (!string.IsNullOrEmpty(filter.Description))
        {
            maskWithoutCasing = filter.Description;
            if (filter.Description.Contains("*"))
            {
                useRegex = true;
                maskWithoutCasing = filter.Description.Replace("*", ".*");
            }
            else
            {
                useRegex = false;
                maskWithoutCasing = filter.Description;
            }
        }

        string[] searchLower = null;
        List<string> searchLowerList = null;
        if (!string.IsNullOrEmpty(filter.GetSearchLower()))
        {
            // The search is split on newlines and tabs, and each piece is trimmed. Several entries
            // switch the name check to exact matching, so a pasted list of card names works one
            // name per line.
            searchLower = filter.GetSearchLower().Split('\n','\t');
            for (int i = 0; i < searchLower.Length; i++)
            {
                searchLower[i] = searchLower[i].Trim();
            }
            // The list copy exists only in exact-match mode. It tracks which entries matched no
            // card, for the warning logged after the loop.
            if (searchLower.Length > 1)
            {
                searchLowerList = new List<string>(searchLower);
            }
        }

        for (int i = 0; i < cards.Count; i++)
        {
            bool remove = false;
            
            CardDatabaseAsset entity = cards[i];
            // Element 0 of Cards, CardArts, Mana and Entities is read for every card before any
            // check. Each asset must have at least one of each, or the indexer throws.
            CardData card = entity.Cards[0];
            CardArtData cardArt = entity.CardArts[0];
            ManaData mana = entity.Mana[0];
            Entity idCom = entity.Entities[0];

            if (!remove)
            {
                // noColorMatch set to true means "remove". A card stays only if it shares at
                // least one color the filter selects, or is colorless while the filter selects
                // Colorless. When the filter selects no colored mana at all, colored cards are
                // kept by this check.
                bool noColorMatch = true;

                if (ManaUtilities.GetCMC(filter.Colors) == 0)
                {
                    noColorMatch = false;
                }
                else
                {
                    if (filter.Colors.Black > 0 && mana.Black > 0)
                    {
                        noColorMatch = false;
                    }

                    if (filter.Colors.Blue > 0 && mana.Blue > 0)
                    {
                        noColorMatch = false;
                    }

                    if (filter.Colors.Red > 0 && mana.Red > 0)
                    {
                        noColorMatch = false;
                    }

                    if (filter.Colors.Green > 0 && mana.Green > 0)
                    {
                        noColorMatch = false;
                    }

                    if (filter.Colors.White > 0 && mana.White > 0)
                    {
                        noColorMatch = false;
                    }
                }
                // This colorless test runs in both branches above. In the zero-selection branch
                // the flag is already false, so it only matters when colors are selected.
                if (filter.Colors.Colorless > 0 && ManaUtilities.IsColorless(mana))
                {
                    noColorMatch = false;
                }
                if (noColorMatch)
                {
                    remove = true;
                }
            }

            if (!remove)
            {
                // Both bounds are inclusive: with MinCMC 2 and MaxCMC 4, cards costing 2, 3 or 4
                // stay.
                if (ManaUtilities.GetCMC(mana) < filter.MinCMC || ManaUtilities.GetCMC(mana) > filter.MaxCMC)
                {
                    remove = true;
                }
            }

            if (!remove)
            {
                // Power and toughness bounds apply only to creature or support cards that have
                // stats. Any other card is removed as soon as either minimum is above zero, and it
                // ignores the maximums. Example: MinPower 0 and MaxPower 2 remove a 3/1 creature
                // but keep a spell; MinPower 1 removes every spell.
                if ((card.Types.Contains(CardType.Creature) || card.Types.Contains(CardType.Support)) && entity.Stats.Count > 0)
                {
                    StatsData statsData = entity.Stats[0];
                    if (statsData.Power < filter.MinPower || statsData.Power > filter.MaxPower)
                    {
                        remove = true;
                    }

                    if (statsData.Toughness < filter.MinToughness || statsData.Toughness > filter.MaxToughness)
                    {
                        remove = true;
                    }
                }
                else
                {
                    if (filter.MinPower > 0)
                    {
                        remove = true;
                    }

                    if (filter.MinToughness > 0)
                    {
                        remove = true;
                    }
                }
            }

            if (!remove && !string.IsNullOrEmpty(filter.ArtId))
            {
                // Case-insensitive substring match on the art id. Once an art id is typed, cards
                // with no art entry or an empty art id are always removed.
                if (cardArt == null || string.IsNullOrEmpty(cardArt.ArtId) || !cardArt.ArtId.ToLower().Contains(filter.ArtId.ToLower()))
                {
                    remove = true;
                }
            }

            if (!remove && !string.IsNullOrEmpty(filter.EntityId))
            {
                // Unlike the art id, the entity id match is an ordinal, case-sensitive substring
                // test.
                if (idCom == null || string.IsNullOrEmpty(idCom.Id) || !idCom.Id.Contains(filter.EntityId))
                {
                    remove = true;
                }
            }

            // Tags are OR-ed and matched by prefix, ignoring case. The card stays if any of its
            // entity tags starts with any non-empty filter tag. Example: filter tag "fl" matches
            // entity tag "Flying". Empty filter tags are skipped, and a tag list holding only
            // empty strings filters nothing. The entity's Tags list must be non-null here.
            if (!remove && filter.Tags != null && filter.Tags.Count > 0)
            {
                bool allTagsEmpty = true;
                bool foundMatch = false;

                // The !foundMatch condition in both loop headers stops the scan at the first
                // matching pair.
                for (int i1 = 0; i1 < filter.Tags.Count && !foundMatch; ++i1)
                {
                    if (string.IsNullOrEmpty(filter.Tags[i1]))
                    {
                        continue;
                    }

                    allTagsEmpty = false;

                    var filterTag = filter.Tags[i1].ToLower();

                    for (int j = 0; j < idCom.Tags.Count && !foundMatch; ++j)
                    {
                        if (!string.IsNullOrEmpty(idCom.Tags[j]))
                        {
                            var entityTag = idCom.Tags[j].ToLower();

                            if (entityTag.StartsWith(filterTag))
                            {
                                foundMatch = true;
                            }
                        }
                    }
                }

                if (!allTagsEmpty && !foundMatch)
                {
                    remove = true;
                }
            }

            // Rarity, sub-rarity, series and status checks below follow one pattern: the card
            // stays only if its single value equals one of the selected values.
            if (!remove && filter.Rarities != null && filter.Rarities.Count > 0)
            {
                bool foundRarity = false;

                foreach (Rarity rarity in filter.Rarities)
                {
                    if (card.Rarity == rarity)
                    {
                        foundRarity = true;
                        break;
                    }
                }

                if (!foundRarity)
                {
                    remove = true;
                }
            }

            if (!remove && filter.SubRarities != null && filter.SubRarities.Count > 0)
            {
                bool foundRarity = false;

                foreach (SubRarity subRarity in filter.SubRarities)
                {
                    if (card.SubRarity == subRarity)
                    {
                        foundRarity = true;
                        break;
                    }
                }

                if (!foundRarity)
                {
                    remove = true;
                }
            }

            // A card with several types stays if any one of them is selected, so selecting
            // Artifact keeps artifact creatures too.
            if (!remove && filter.CardTypes != null && filter.CardTypes.Count > 0)
            {
                bool foundType = false;

                foreach (CardType cardType in filter.CardTypes)
                {
                    if (card.Types.Contains(cardType))
                    {
                        foundType = true;
                        break;
                    }
                }

                if (!foundType)
                {
                    remove = true;
                }
            }

            if (!remove && filter.Series != null && filter.Series.Count > 0)
            {
                bool foundSeries = false;

                foreach (SeriesType seriesType in filter.Series)
                {
                    if (card.Series == seriesType)
                    {
                        foundSeries = true;
                        break;
                    }
                }

                if (!foundSeries)
                {
                    remove = true;
                }
            }

            if (!remove
                && filter.InternalStatus != null
                && filter.InternalStatus.Count > 0)
            {
                var foundInternalStatus = false;

                foreach (var internalStatus in filter.InternalStatus)
                {
                    if (card.InternalStatus == internalStatus)
                    {
                        foundInternalStatus = true;
                        break;
                    }
                }

                if (!foundInternalStatus)
                {
                    remove = true;
                }
            }

            // OR match: one shared subtype between the card and the filter is enough.
            if (!remove && filter.Subtypes != null && filter.Subtypes.Count > 0)
            {
                bool found = false;

                foreach (CardSubType subtype in filter.Subtypes)
                {
                    if (card.SubTypes.Contains(subtype))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    remove = true;
                }
            }

            // Compares the selected subtypes with the card's banding targets rather than its own
            // subtypes. A card with no banding targets is removed whenever this filter is set.
            if (!remove && filter.Banding != null && filter.Banding.Count > 0)
            {
                bool found = false;

                foreach (CardSubType subtype in filter.Banding)
                {
                    if (card.BandingTargets != null && card.BandingTargets.Contains(subtype))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    remove = true;
                }
            }

            // The flag is inverted here: true means "no match yet". A selected transform type
            // equal to the card's clears it and ends the loop. Example: selecting
            // [DoubleSidedBack] keeps only back faces.
            if (!remove && filter.CardTransformTypes != null && filter.CardTransformTypes.Count > 0)
            {
                bool found = true;

                foreach (CardTransformType cardTransformType in filter.CardTransformTypes)
                {
                    if ( cardTransformType == entity.Cards[0].TransformType )
                    {
                        found = false;
                    }

                    if ( !found )
                    {
                        break;
                    }
                }

                if ( found )
                {
                    remove = true;
                }
            }

            // The card stays if any of its evergreen entries lists any selected evergreen type.
            // The innermost break exits only the type loop. The found check after the entry loop
            // ends the scan over selected types.
            if (!remove && filter.Evergreens != null && filter.Evergreens.Count > 0)
            {
                bool found = false;

                foreach (EvergreenType evergreenType in filter.Evergreens)
                {
                    foreach (EvergreenData evergreen in entity.Evergreens)
                    {
                        foreach (EvergreenType type in evergreen.Types)
                        {
                            if (evergreenType == type)
                            {
                                found = true;
                                break;
                            }
                        }
                    }

                   if (found)
                   {
                       break;
                   }
                }

                if (!found)
                {
                    remove = true;
                }
            }

            if (!remove)
            {
                // The ability scan runs only when at least one ability criterion is active. These
                // Count reads happen before any null test, so every one of these filter lists must
                // be non-null. A Resolver of "All" counts as no resolver filter.
                if (filter.Triggers.Count > 0
                    || filter.SourceTypes.Count > 0
                    || filter.TriggerLocations.Count > 0
                    || filter.Conditions.Count > 0
                    || filter.Actions.Count > 0
                    || filter.ActionLocations.Count > 0
                    || filter.Targets.Count > 0
                    || filter.Durations.Count > 0
                    || filter.ExecutionTypes.Count > 0
                    || filter.AdditionalTriggerType.Count > 0
                    || (!string.IsNullOrEmpty(filter.Resolver) && filter.Resolver != "All")
                    || filter.UsesOldStyleVariableCount)
                {
                    // Criteria are AND-ed within a single ability and OR-ed across abilities.
                    // Example: filter trigger T1 with action A1. One ability has T1 but no A1
                    // action, another has A1 under trigger T2; the card is removed, because no
                    // single ability meets both. A card with no abilities is always removed here.
                    bool found3 = false;

                    foreach (AbilityData ability in entity.Abilities)
                    {
                        bool foundAbility = true;

                        // Trigger, source type, trigger location and execution type are single
                        // values on the ability, tested against the selected lists by equality.
                        if (foundAbility && filter.Triggers != null && filter.Triggers.Count > 0)
                        {
                            bool found2 = false;

                            foreach (TriggerType triggerType in filter.Triggers)
                            {
                                if (triggerType == ability.TriggerType)
                                {
                                    found2 = true;
                                    break;
                                }
                            }

                            if (!found2)
                            {
                                foundAbility = false;
                            }
                        }

                        if (foundAbility && filter.SourceTypes != null && filter.SourceTypes.Count > 0)
                        {
                            bool found2 = false;

                            foreach (SourceType sourceType in filter.SourceTypes)
                            {
                                if (sourceType == ability.SourceType)
                                {
                                    found2 = true;
                                    break;
                                }
                            }

                            if (!found2)
                            {
                                foundAbility = false;
                            }
                        }

                        if (foundAbility && filter.TriggerLocations != null && filter.TriggerLocations.Count > 0)
                        {
                            bool found2 = false;

                            foreach (LocationType locationType in filter.TriggerLocations)
                            {
                                if (locationType == ability.SourceLocation)
                                {
                                    found2 = true;
                                    break;
                                }
                            }

                            if (!found2)
                            {
                                foundAbility = false;
                            }
                        }

                        // Satisfied when any one condition of this ability has a selected
                        // condition type.
                        if (foundAbility && filter.Conditions != null && filter.Conditions.Count > 0)
                        {
                            bool found2 = false;

                            foreach (ConditionType conditionType in filter.Conditions)
                            {
                                foreach (ConditionData condition in ability.Conditions)
                                {
                                    if (conditionType == condition.Type)
                                    {
                                        found2 = true;
                                        break;
                                    }
                                }

                                if (found2)
                                {
                                    break;
                                }
                            }

                            if (!found2)
                            {
                                foundAbility = false;
                            }
                        }

                        // Actions, action locations, targets and durations are each satisfied by
                        // any action of the ability. Different criteria may be met by different
                        // actions of the same ability.
                        if (foundAbility && filter.Actions != null && filter.Actions.Count > 0)
                        {
                            bool found2 = false;

                            foreach (ActionType types in filter.Actions)
                            {
                                foreach (ActionData action in ability.Actions)
                                {
                                    if (types == action.ActionType)
                                    {
                                        found2 = true;
                                        break;
                                    }
                                }

                                if (found2)
                                {
                                    break;
                                }
                            }

                            if (!found2)
                            {
                                foundAbility = false;
                            }
                        }

                        if (foundAbility && filter.ActionLocations != null && filter.ActionLocations.Count > 0)
                        {
                            bool found2 = false;

                            foreach (LocationType locationType in filter.ActionLocations)
                            {
                                foreach (ActionData action in ability.Actions)
                                {
                                    if (locationType == action.LocationType)
                                    {
                                        found2 = true;
                                        break;
                                    }
                                }

                                if (found2)
                                {
                                    break;
                                }
                            }

                            if (!found2)
                            {
                                foundAbility = false;
                            }
                        }

                        if (foundAbility && filter.Targets != null && filter.Targets.Count > 0)
                        {
                            bool found2 = false;

                            foreach (TargetType targetType in filter.Targets)
                            {
                                foreach (ActionData action in ability.Actions)
                                {
                                    if (targetType == action.TargetType)
                                    {
                                        found2 = true;
                                        break;
                                    }
                                }

                                if (found2)
                                {
                                    break;
                                }
                            }

                            if (!found2)
                            {
                                foundAbility = false;
                            }
                        }

                        if (foundAbility && filter.Durations != null && filter.Durations.Count > 0)
                        {
                            bool found2 = false;

                            foreach (DurationType durationType in filter.Durations)
                            {
                                foreach (ActionData action in ability.Actions)
                                {
                                    if (durationType == action.DurationType)
                                    {
                                        found2 = true;
                                        break;
                                    }
                                }

                                if (found2)
                                {
                                    break;
                                }
                            }

                            if (!found2)
                            {
                                foundAbility = false;
                            }
                        }

                        if (foundAbility && filter.ExecutionTypes != null && filter.ExecutionTypes.Count > 0)
                        {
                            bool found2 = false;

                            foreach (ActionExecutionType actionExecutionType in filter.ExecutionTypes)
                            {
                                if (actionExecutionType == ability.ExecutionType)
                                {
                                    found2 = true;
                                    break;
                                }
                            }

                            if (!found2)
                            {
                                foundAbility = false;
                            }
                        }

                        // Plain == comparison, so the resolver name must match an action's
                        // TargetResolver exactly, including case.
                        if (foundAbility && !string.IsNullOrEmpty(filter.Resolver) && filter.Resolver != "All")
                        {
                            var foundResolver = false;

                            foreach (ActionData action in ability.Actions)
                            {
                                if (filter.Resolver == action.TargetResolver)
                                {
                                    foundResolver = true;
                                    break;
                                }
                            }

                            if (!foundResolver)
                            {
                                foundAbility = false;
                            }
                        }

                        // Any action whose count, power or toughness, or whose target or action
                        // filter count, uses a variable type other than None satisfies this check.
                        if (foundAbility && filter.UsesOldStyleVariableCount)
                        {
                            var foundVariableCount = false;

                            foreach (ActionData action in ability.Actions)
                            {
                                if (action.VariableCount != VariableCountType.None
                                    || action.VariablePower != VariableCountType.None
                                    || action.VariableToughness != VariableCountType.None
                                    || (action.TargetFilter != null && action.TargetFilter.VariableCount != VariableCountType.None)
                                    || (action.ActionFilter != null && action.ActionFilter.VariableCount != VariableCountType.None))
                                {
                                    foundVariableCount = true;
                                    break;
                                }
                            }

                            if (!foundVariableCount)
                            {
                                foundAbility = false;
                            }
                        }

                        // Only actions of type GainAdditionalActionTrigger are looked at; their
                        // additional trigger type must be among the selected ones.
                        if(foundAbility && filter.AdditionalTriggerType != null && filter.AdditionalTriggerType.Count > 0)
                        {
                            var foundType = false;

                            foreach (var action in ability.Actions)
                            {
                                if (action.ActionType == ActionType.GainAdditionalActionTrigger && filter.AdditionalTriggerType.Contains(action.AdditionalTriggerType))
                                {
                                    foundType = true;
                                    break;
                                }
                            }

                            if (!foundType)
                            {
                                foundAbility = false;
                            }
                        }

                        if (foundAbility)
                        {
                            found3 = true;
                            break;
                        }
                    }

                    if (!found3)
                    {
                        remove = true;
                    }
                }
            }

            // The name check comes after all the criteria above. A card already rejected by an
            // earlier check never marks its name as found, even if the name was searched for.
            if (!remove && searchLower != null) // filter on card name
            {
                string cardTitle = card.Title.ToLower();

                // Several entries come from newline- or tab-separated input, not from spaces; a
                // single entry containing spaces still uses substring matching.
                bool exactNameMatch = false;

                if (searchLower.Length > 1)
                {
                    // forcing exact match if the string contains multiple words
                    exactNameMatch = true;
                }
                // The lowered raw title is tried first and the localized title second, so either
                // language can find the card.
                var matchTitle = CardMatchesName(cardTitle, searchLower, exactNameMatch);

                if(!matchTitle)
                {
                    //then also try the localized version
                    cardTitle = DescriptionGenerator.GetTitleLocalized(card).ToLower();
                    matchTitle = CardMatchesName(cardTitle, searchLower, exactNameMatch);
                }
                
                // On a match, cardTitle holds whichever title matched, raw or localized. In exact
                // mode that title equals a search entry, so Remove deletes that entry. One entry
                // is removed per matching card.
                if (!matchTitle)
                {
                    remove = true;
                }
                else if(searchLowerList != null)
                {
                    //remove the found title from the search values so we can show cards not found later
                    searchLowerList.Remove(cardTitle);
                }
            }

            // The description is not read from the card data. It is fetched as a localized string
            // through a key built from the card title, so matching follows the current language.
            if(!remove)
            {
                //filter on full description

                if(!string.IsNullOrEmpty(maskWithoutCasing))
                {
                    //special localized descriptions !! match it.
                    var descriptionLocKey = DescriptionGenerator.GenerateLocKeyDesc(card.Title);
                    var descriptionLocalized = Lorrorio.Localization.Localization.GetString(descriptionLocKey);

                    if (useRegex)
                    {
                        // ignore case
                        bool isMatch;
                        // A pattern that is not a valid regex, such as "(*" becoming "(.*", throws
                        // ArgumentException. It is treated as no match, so every card is then
                        // removed rather than the exception escaping.
                        try
                        {
                            isMatch = System.Text.RegularExpressions.Regex.IsMatch(descriptionLocalized, maskWithoutCasing,
                                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        }
                        catch (System.ArgumentException)
                        {
                            isMatch = false;
                        }
                        if (!isMatch)
                        {
                            remove = true;
                        }
                    }
                    else
                    {
                        // The plain path is an ordinal, case-insensitive substring search, so
                        // regex characters have no special meaning here.
                        if (descriptionLocalized.IndexOf(maskWithoutCasing, System.StringComparison.OrdinalIgnoreCase) == -1)
                        {
                            remove = true;
                        }
                    }
                }
            }

            if (remove)
            {
                filteredOutCards.Add(entity);
            }
        }

        //debug
        if(searchLowerList != null && searchLowerList.Count > 0 )
        {
            // Entries left here came from a multi-entry search and matched no card that survived
            // the earlier checks. They are logged as one warning listing each leftover name.
            string nullEntries = "" + searchLowerList.Count + " cards not found: \n";

            foreach(string s in searchLowerList)
            {
                nullEntries += s + "\n";
            }
            Debug.LogWarning(nullEntries);
        }

        // Removal works on a copy, so the caller's list is never changed. Each Remove scans the
        // list, so the cost grows with input size times rejected count.
        List<CardDatabaseAsset> filteredCards = new List<CardDatabaseAsset>(cards);

        foreach (CardDatabaseAsset card in filteredOutCards)
        {
            filteredCards.Remove(card);
        }

        return filteredCards;
    }

    /// <summary>
    /// True when any non-empty search entry matches the name, either exactly or as a substring.
    /// Empty entries, such as the piece after a trailing newline, never match. Example: name "anvil
    /// of war" with entry "anvil" matches by substring but not exactly.
    /// </summary>
    static private bool CardMatchesName(string sCardName, string[] vSearchValues, bool bMatchExactly)
    {
        bool bFilterMatches = System.Array.Exists(vSearchValues, delegate (string sSplitSearch) {
            if (!string.IsNullOrEmpty(sSplitSearch))
            {
                if (bMatchExactly)
                {
                    return sCardName == sSplitSearch;
                }
                else
                {
                    return sCardName.Contains(sSplitSearch);
                }
            }
            return false;
        });

        return bFilterMatches;
    }

    /// <summary>
    /// Looks up each subtype's localized name under the key "Subtypes_" plus the enum name and
    /// lowers it. It returns true if the name contains the search text, which is not lowered here,
    /// so callers pass an already lowered search.
    /// </summary>
    private static bool MatchASubtype(string search, List<CardSubType> subtypes)
    {
        for (int i = 0; i < subtypes.Count; i++)
        {
            if (Lorrorio.Localization.Localization.GetString("Subtypes_" + subtypes[i].ToString()).ToLower().Contains(search))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Removes rejected cards from the given list in place. Unlike ApplyFilterOnCardDB, the checks
    /// are not short-circuited: every check runs, and a card can be rejected several times. It adds
    /// a mastery filter, and an optional name or subtype search controlled by applyStringFilter. It
    /// has no null-filter shortcut; filter is read directly.
    /// </summary>
    public static void ApplyFilterOnCollectionCards(List<CollectionCard> cards, CollectionCardFilter filter, bool applyStringFilter)
    {
        List<CollectionCard> filteredOutCards = new List<CollectionCard>();

        foreach (CollectionCard collectionCard in cards)
        {
            // A card with no entity is logged and skipped, so it stays in the list and is never
            // filtered.
            if (collectionCard.Entity == null)
            {
                Debug.Log("no data for card : " + collectionCard);
                continue;
            }

            CardData card = collectionCard.Data;
            ManaData mana = collectionCard.ManaData;

            // Cards missing card data or mana data are likewise skipped and kept.
            if (card == null || mana == null)
            {
                continue;
            }

            // noColorMatch set to true means "remove". The first color the filter and the card share
            // clears it, so colors are OR-ed. A filter with no colors selected removes every card
            // here.
            bool noColorMatch = true;

            if (filter.Colors.Black > 0 && mana.Black > 0)
            {
                noColorMatch = false;
            }
            else if (filter.Colors.Blue > 0 && mana.Blue > 0)
            {
                noColorMatch = false;
            }
            else if (filter.Colors.Red > 0 && mana.Red > 0)
            {
                noColorMatch = false;
            }
            else if (filter.Colors.Green > 0 && mana.Green > 0)
            {
                noColorMatch = false;
            }
            else if (filter.Colors.White > 0 && mana.White > 0)
            {
                noColorMatch = false;
            }
            else if (filter.Colors.Colorless > 0 && ManaUtilities.IsColorless(mana))
            {
                noColorMatch = false;
            }

            if (noColorMatch)
            {
                filteredOutCards.Add(collectionCard);
            }
            else
            {
                // The cost range is checked only for cards that passed the color test, and the
                // search only for cards inside the range. Both bounds are inclusive.
                if (ManaUtilities.GetCMC(mana) < filter.MinCMC || ManaUtilities.GetCMC(mana) > filter.MaxCMC)
                {
                    filteredOutCards.Add(collectionCard);
                }
                else
                {
                    // The card is kept if the lowered search text appears in its localized title
                    // or in any localized subtype name. Example: a search that names a subtype
                    // keeps cards of that subtype whose titles lack the word.
                    if (applyStringFilter && !string.IsNullOrEmpty(filter.Search) && !DescriptionGenerator.GetTitleLocalized(card).ToLower().Contains(filter.GetSearchLower()) && !MatchASubtype(filter.GetSearchLower(), card.SubTypes))
                    {
                        filteredOutCards.Add(collectionCard);
                    }
                }
            }

            // The checks from here on run whatever the earlier result was. A card may therefore be
            // added to filteredOutCards more than once.
            if (filter.Rarities != null && filter.Rarities.Count > 0)
            {
                bool foundRarity = false;

                foreach (Rarity rarity in filter.Rarities)
                {
                    if (card.Rarity == rarity)
                    {
                        foundRarity = true;
                        break;
                    }
                }

                if (!foundRarity)
                {
                    filteredOutCards.Add(collectionCard);
                }
            }

            if (filter.SubRarities != null && filter.SubRarities.Count > 0)
            {
                bool foundRarity = false;

                foreach (SubRarity subRarity in filter.SubRarities)
                {
                    if (card.SubRarity == subRarity)
                    {
                        foundRarity = true;
                        break;
                    }
                }

                if (!foundRarity)
                {
                    filteredOutCards.Add(collectionCard);
                }
            }

            if (filter.CardTypes != null && filter.CardTypes.Count > 0)
            {
                bool foundType = false;

                foreach (CardType cardType in filter.CardTypes)
                {
                    if (card.Types.Contains(cardType))
                    {
                        foundType = true;
                        break;
                    }
                }

                if (!foundType)
                {
                    filteredOutCards.Add(collectionCard);
                }
            }

            if (filter.Series != null && filter.Series.Count > 0)
            {
                bool foundSeries = false;

                foreach (SeriesType seriesType in filter.Series)
                {
                    if (card.Series == seriesType)
                    {
                        foundSeries = true;
                        break;
                    }
                }

                if (!foundSeries)
                {
                    filteredOutCards.Add(collectionCard);
                }
            }

            // The exclusive-or means that both boxes ticked, or neither, applies no mastery
            // filter. Only one ticked box keeps mastered or unmastered cards respectively.
            if (filter.IsMastered ^ filter.IsNotMastered)
            {
                if (filter.IsMastered && !IsCardMastered(collectionCard))
                {
                    filteredOutCards.Add(collectionCard);
                }

                if (filter.IsNotMastered && IsCardMastered(collectionCard))
                {
                    filteredOutCards.Add(collectionCard);
                }
            }
        }

        // Removal waits until after the loop because changing a List during foreach over it throws
        // InvalidOperationException. A card listed several times is removed on the first call;
        // later calls find nothing.
        foreach (CollectionCard card in filteredOutCards)
        {
            cards.Remove(card);
        }
    }

    /// <summary>
    /// Return number of cards with types but not with rejected types
    /// </summary>
    /// <param name="cards"></param>
    /// <param name="types"></param>
    /// <param name="rejectTypes"></param>
    /// <returns></returns>
    public static int GetCountByTypes(List<string> cards, List<CardType> types, List<CardType> rejectTypes = null)
    {
        // Each card adds at most one: +1 if it has any of the wanted types, then -1 if it also has
        // any rejected type. Example: types [Creature] and rejectTypes [Artifact] count a plain
        // creature as 1 and an artifact creature as 0. Each card id is looked up in the card
        // database, and the id must resolve to an entity.
        var count = 0;

        if (rejectTypes == null)
        {
            rejectTypes = new List<CardType>();
        }

        foreach (string cardId in cards)
        {
            var entity = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>().GetCard(cardId);
            var cardData = entity.GetComponent<CardData>();

            foreach (CardType cardType in types)
            {
                if (cardData.Types.Contains(cardType))
                {
                    count += 1;

                    foreach (CardType rejectCardType in rejectTypes)
                    {
                        if (cardData.Types.Contains(rejectCardType))
                        {
                            count -= 1;
                            break;
                        }
                    }
                    // Stops after the first wanted type the card has, so a card with several
                    // wanted types is counted once.
                    break;
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Keeps planes whose series matches. SeriesType.All works as a wildcard on either side: as the
    /// argument it keeps every plane, and on a plane it makes that plane match any series. Entities
    /// without PlaneData are dropped, and the order of the rest is kept.
    /// </summary>
    public static List<Entity> ApplyFilterOnPlanes(List<Entity> planes, SeriesType seriesType)
    {
        List<Entity> filteredPlanes = new List<Entity>();

        for (int i = 0; i < planes.Count; i++)
        {
            PlaneData planeData = planes[i].GetComponent<PlaneData>();

            if (planeData == null)
            {
                continue;
            }

            if (seriesType == SeriesType.All || planeData.PlaneSeries == seriesType || planeData.PlaneSeries == SeriesType.All)
            {
                filteredPlanes.Add(planes[i]);
            }
        }
        return filteredPlanes;
    }

    /// <summary>
    /// An unowned card is never mastered. Otherwise its experience is compared, inclusively, with a
    /// threshold read from game configuration by rarity. Example: threshold 500 and 500 xp count as
    /// mastered. Any rarity without its own case, including Common, uses the common threshold.
    /// </summary>
    private static bool IsCardMastered(CollectionCard collectionCard)
    {
        var gameConfigurationDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
        bool isMastered = false;

        if (!collectionCard.Owned)
        {
            return false;
        }

        var xpAmount = collectionCard.Xp;
        int xpToMastery;

        switch (collectionCard.Data.Rarity)
        {
            case Rarity.Uncommon:
                xpToMastery = gameConfigurationDatabase.GetConfigurationValue<int>("xp_to_mastery_uncommon");
                break;

            case Rarity.Rare:
                xpToMastery = gameConfigurationDatabase.GetConfigurationValue<int>("xp_to_mastery_rare");
                break;

            case Rarity.Mythic:
                xpToMastery = gameConfigurationDatabase.GetConfigurationValue<int>("xp_to_mastery_mythic");
                break;

			case Rarity.Masterpiece:
				xpToMastery = gameConfigurationDatabase.GetConfigurationValue<int>("xp_to_mastery_masterpiece");
				break;

			default:
				xpToMastery = gameConfigurationDatabase.GetConfigurationValue<int>("xp_to_mastery_common");
				break;
        }

        if (xpAmount >= xpToMastery)
        {
            isMastered = true;
        }
        return isMastered;
    }
}
