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
            Data = entity.GetComponent<BoosterProductData>();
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

        public IEnumerable<CardWeightData> GetCardWeights()
        {
            return Data.Weights ?? new List<CardWeightData>();
        }
    }
}
