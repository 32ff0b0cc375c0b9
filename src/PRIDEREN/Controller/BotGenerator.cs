/*
 * Builds an AI opponent as a PlayerInfo: a random planeswalker from parameterData and a deck drawn
 * from cardEntities. The card pool skips series 0 and tokens and is filtered by the series list
 * and the planeswalker's mana colors. The deck is filled in two phases that share per-type caps
 * from the planeswalker's data: first each rarity's minimum, then random cards up to the deck size
 * within each rarity's maximum. cardEntities, planeswalkerEntities, parameterData and series must
 * be set before CreateBot is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using PRIDEREN.Model;
using PRIDEREN.Data;
using System;

namespace PRIDEREN.Controller
{
    public class BotGenerator
    {
        public bool UseEditorCache = false;

        public List<Entity> cardEntities;
        public List<Entity> planeswalkerEntities;
        public BotParameterData parameterData;
        public List<SeriesType> series;

        /// <summary>
        /// Every call makes new CardInfo objects with fresh GUIDs; StaticId links each card back to
        /// its entity.
        /// </summary>
        public List<CollectionCard> CreateCollectionCards()
        {
            var cards = new List<CollectionCard>();

            foreach (var it in cardEntities)
            {
                var cardData = it.GetComponent<CardData>();
                if (cardData.Series == 0 || cardData.Series == SeriesType.Tokens)
                    continue;
                var info = new CardInfo();
                info.Id = Guid.NewGuid().ToString();
                info.StaticId = it.Id;
                cards.Add(new CollectionCard(it, info));
            }
            return cards;
        }

        /// <summary>
        /// Looks up each card's entity by StaticId with a linear search, so the cost grows with
        /// deck size times entity count.
        /// </summary>
        public int GetCardCountByRarity(Rarity rarity, List<CardInfo> cards)
        {
            int count = 0;
            foreach (var card in cards)
            {
                var cardEntity = cardEntities.Find((en) => en.Id == card.StaticId);
                if (cardEntity.GetComponent<CardData>().Rarity == rarity)
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Random.Range with int arguments excludes the upper bound, hence the +1. With player
        /// level 10 and a difference of 2, the result is 8 to 12, then capped at the configured
        /// max_level.
        /// </summary>
        public int CreateRandomPlaneswalkerLevel(int playerLevel)
        {
            int level = UnityEngine.Random.Range(playerLevel - parameterData.BotToPLayerLevelDifference, playerLevel + parameterData.BotToPLayerLevelDifference + 1);
            int maxLevel = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>().GetConfigurationValue<int>("max_level");
            return Mathf.Min(level, maxLevel);
        }

        public PlayerInfo CreateBot(int botExperience)
        {
            // Create player info
            var botInfo = new PlayerInfo();
            botInfo.Collection = new CollectionInfo();
            botInfo.Collection.Cards = new List<CardInfo>();
            botInfo.Collection.Planeswalkers = new List<PlaneswalkerInfo>();
            // Every bot gets the same player Id.
            botInfo.Id = "0";

            // Chose a random planeswalker
            var walker = parameterData.AvailablePlaneswalker[UnityEngine.Random.Range(0, parameterData.AvailablePlaneswalker.Count)];
            var planeswalkerInfo = new PlaneswalkerInfo();
            planeswalkerInfo.StaticId = walker.StaticId;
            planeswalkerInfo.Id = System.Guid.NewGuid().ToString();
            planeswalkerInfo.Xp = botExperience;

            // Create starter deck
            var allCards = CreateCollectionCards();
            CollectionCardFilter filter = new CollectionCardFilter();
            filter.Series = series;

            // The planeswalker's entity supplies both the color filter and the per-type card caps.
            var planeswalkerEntity = planeswalkerEntities.Find((pw) => pw.Id == planeswalkerInfo.StaticId);
            var planeswalkerData = planeswalkerEntity.GetComponent<PlaneswalkerData>();
            filter.Colors = planeswalkerData.Mana;

            // Both filling phases below draw only from allCards as left after this call.
            FilterUtilities.ApplyFilterOnCollectionCards(allCards, filter, true);

            // These caps are shared by both phases, so cards taken in phase one reduce what phase
            // two may add.
            int maxCre = planeswalkerData.CreaturesMax;
            int maxSpe = planeswalkerData.SpellsMax;
            int maxSup = planeswalkerData.SupportsMax;

            // Phase one: for each rarity entry, add Min cards of that rarity. A candidate counts
            // as found as soon as its rarity matches; the type checks only lower the remaining
            // caps.
            foreach (var rarityDistribution in parameterData.CardRarityDistribution)
            {
                for (int i = 0; i < rarityDistribution.Min; ++i)
                {
                    bool found = false;
                    CollectionCard cardToAdd = null;
                    int count = 0;
                    while (!found)
                    {
                        // Nothing is removed from the pool in this phase, so the same card can be
                        // drawn and added more than once.
                        cardToAdd = allCards[UnityEngine.Random.Range(0, allCards.Count)];
                        if (count > 10000)
                        {
                            Debug.LogError("Could not find enough card to fill decks");
                            break;
                        }
                        var cardData = cardToAdd.Data;
                        found = cardData.Rarity == rarityDistribution.Rarity;
                        if (found)
                        {
                            if (cardData.Types.Contains(CardType.Creature))
                            {
                                if (maxCre > 0)
                                {
                                    maxCre--;
                                    found = true;
                                }
                            }
                            else if (cardData.Types.Contains(CardType.Spell))
                            {
                                if (maxSpe > 0)
                                {
                                    maxSpe--;
                                    found = true;
                                }
                            }
                            else if (cardData.Types.Contains(CardType.Support))
                            {
                                if (maxSup > 0)
                                {
                                    maxSup--;
                                    found = true;
                                }
                            }
                        }
                        count++;
                    }
                    if (cardToAdd != null)
                        botInfo.Collection.Cards.Add(cardToAdd.GetInfo());
                }
            }

            // Phase two fills from the current count up to kMaxCardsInDeck. A candidate needs a
            // rarity listed in the distribution, fewer cards of that rarity than its Max, and a
            // remaining cap for its type. If the pool runs empty, filling stops and the deck can
            // end up shorter.
            for (int i = botInfo.Collection.Cards.Count; i < Constants.kMaxCardsInDeck; ++i)
            {
                CollectionCard cardToAdd = null;
                bool found = false;
                int count = 0;
                while (!found)
                {
                    if (allCards.Count == 0)
                    {
                        cardToAdd = null;
                        break;
                    }
                    cardToAdd = allCards[UnityEngine.Random.Range(0, allCards.Count)];
                    if (count > 10000)
                    {
                        Debug.LogError("Could not find enough card to fill decks");
                        break;
                    }
                    var cardData = cardToAdd.Data;
                    var rarityDistribution = parameterData.CardRarityDistribution.Find((d) => d.Rarity == cardData.Rarity);
                    // The rarity count is recomputed from the deck on every draw. For example,
                    // with a rare Max of 3 and three rares already in the deck, every rare drawn
                    // is rejected and removed.
                    found = rarityDistribution != null && GetCardCountByRarity(rarityDistribution.Rarity, botInfo.Collection.Cards) < rarityDistribution.Max;
                    if (found)
                    {
                        // Reset so that only a free type cap accepts the card; a card that is none
                        // of creature, spell or support is rejected.
                        found = false;
                        if (cardData.Types.Contains(CardType.Creature))
                        {
                            if (maxCre > 0)
                            {
                                maxCre--;
                                found = true;
                            }
                        }
                        else if (cardData.Types.Contains(CardType.Spell))
                        {
                            if (maxSpe > 0)
                            {
                                maxSpe--;
                                found = true;
                            }
                        }
                        else if (cardData.Types.Contains(CardType.Support))
                        {
                            if (maxSup > 0)
                            {
                                maxSup--;
                                found = true;
                            }
                        }
                    }
                    if (!found)
                    {
                        // delete card because it is not relevant in futures loops
                        allCards.Remove(cardToAdd);
                    }

                    count++;
                }
                // A null card means the pool ran out, which ends the whole fill loop.
                if (cardToAdd != null)
                    botInfo.Collection.Cards.Add(cardToAdd.GetInfo());
                else
                    break;
            }
            // The planeswalker is added last and selected by its generated Id.
            botInfo.Collection.Planeswalkers.Add(planeswalkerInfo);
            botInfo.CurrentPlaneswalker = planeswalkerInfo.Id;

            return botInfo;
        }
    }
}
