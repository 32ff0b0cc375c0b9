using System.Collections.Generic;
using System.Linq;
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    /// <summary>
    /// A box of boosters: BoxProductData lists the booster ids, one entry per booster in the box.
    /// Ids the booster database does not know are left out.
    /// </summary>
    public class BoxProduct
    {
        private readonly List<BoosterProduct> _boosters = new List<BoosterProduct>();

        public BoxProduct(IBoosterDatabase boosterDatabase, Entity box)
        {
            BoxProductData data = box.GetComponent<BoxProductData>();
            if (data == null || data.Boosters == null)
            {
                return;
            }
            foreach (string boosterId in data.Boosters)
            {
                Entity booster = boosterDatabase.GetBooster(boosterId);
                if (booster != null && booster.GetComponent<BoosterProductData>() != null)
                {
                    _boosters.Add(new BoosterProduct(booster));
                }
            }
        }

        public int BoosterCount
        {
            get { return _boosters.Count; }
        }

        /// <summary>
        /// The boosters that count, leaving out those flagged HideBoosterInCount.
        /// </summary>
        public int BoosterCountWithHideFlag
        {
            get { return _boosters.Count(b => !b.Data.HideBoosterInCount); }
        }

        public IEnumerable<BoosterProduct> GetBoosterProducts()
        {
            return _boosters;
        }

        public IEnumerable<CardWeightData> GetCardWeights()
        {
            return _boosters.SelectMany(b => b.GetCardWeights());
        }

        /// <summary>
        /// The distinct ids of the cards any booster of the box can give.
        /// </summary>
        public IEnumerable<string> GetProbableCards()
        {
            return GetCardWeights().Select(w => w.CardId).Distinct();
        }
    }
}
