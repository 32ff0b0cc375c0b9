/*
 * Wraps a booster entity of the static data and answers the store's questions from its
 * BoosterProductData component, which is read once in the constructor. IsLegacy gathers the series
 * the booster can draw from, both through its series weights and through the series of its
 * weighted cards. It then checks the card set of each series in the static databases.
 */
using System.Collections.Generic;
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    /// <summary>
    /// A booster of the static data: its BoosterProductData and the reads the store makes of it.
    /// </summary>
    public class BoosterProduct
    {
        public Entity Entity { get; private set; }
        public BoosterProductData Data { get; private set; }

        public BoosterProduct(Entity entity)
        {
            Entity = entity;
            // The properties below read Data directly, so they assume the entity has this
            // component.
            Data = entity.GetComponent<BoosterProductData>();
        }

        public string StaticId
        {
            get { return Entity.Id; }
        }

        public bool HideCardCount
        {
            get { return Data.HideCardCount; }
        }

        public int GetNbCards()
        {
            return Data.NbCards;
        }

        public bool HasNoDuplicatedCard()
        {
            return Data.NoDuplicatedCard;
        }

        /// <summary>
        /// True when the booster can give cards of a Legacy-format card set: a series it weighs, or
        /// the series of a card it weighs.
        /// </summary>
        public bool IsLegacy
        {
            get
            {
                List<SeriesType> series = new List<SeriesType>();
                if (Data.SeriesWeights != null)
                {
                    foreach (KeyValuePair<SeriesType, double> weight in Data.SeriesWeights)
                    {
                        // Only series with a positive weight count; a series weighted 0 cannot be
                        // drawn and is left out.
                        if (weight.Value > 0)
                        {
                            series.Add(weight.Key);
                        }
                    }
                }
                ICardDatabase cardDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>();
                foreach (CardWeightData weight in GetCardWeights())
                {
                    // Cards missing from the database or lacking CardData are skipped; the same
                    // series can be added more than once, which only repeats a lookup below.
                    Entity card = cardDatabase.GetCard(weight.CardId);
                    if (card != null && card.GetComponent<CardData>() != null)
                    {
                        series.Add(card.GetComponent<CardData>().Series);
                    }
                }
                ICardSetDatabase cardSetDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardSetDatabase>();
                foreach (SeriesType serie in series)
                {
                    CardSetData cardSet = cardSetDatabase.GetCardSetBySeries(serie);
                    // Returns at the first series whose card set is Legacy; series with no card
                    // set are ignored.
                    if (cardSet != null && cardSet.Format == FormatType.Legacy)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public IEnumerable<CardWeightData> GetCardWeights()
        {
            // Null weights read as an empty list, so callers such as IsLegacy can always iterate.
            return Data.Weights ?? new List<CardWeightData>();
        }
    }
}
