/*
 * Loads card conversion entities from a serialized DB and indexes them by Id. Callers can list all
 * conversions or pick one by rarity. Initialized reports whether the DB was assigned.
 */
using Lorrorio.Unity.Serialization;
using UnityEngine;
using System.Collections.Generic;
using PRIDEREN.Service;
using System.Linq;
using PRIDEREN.Data;

namespace PRIDEREN.Data
{
    public class CardConversionDatabase : MonoBehaviour, ICardConversionDatabase
    {
        DB _db;

        Dictionary<string, Entity> _cardConversions = new Dictionary<string, Entity>();

        public IEnumerator<IServiceRequestStatus> Initialize()
        {
            _db = Export.SerializationFrontEnd.Accept<DB>(ResourcePaths.CardConversions);
            _db.Init();
            for (int i = 0; i < _db.Entities.Count; i++)
            {
                // Add throws on a repeated Id.
                _cardConversions.Add(_db.Entities[i].Id, _db.Entities[i]);
            }
            yield return ServiceRequestStatus.Success;
        }

        public bool Initialized { get { return _db != null; } }

        public List<Entity> GetCardConversions()
        {
            // Returns a new list on each call.
            return _cardConversions.Values.ToList();
        }

        public Entity GetCardConversionByRarity(Rarity rarity)
        {
            // Returns the first entity whose CardConversionData has the given rarity, or null when
            // none does.
            return _cardConversions.Values.Where(cc => cc.GetComponent<CardConversionData>().Rarity == rarity).FirstOrDefault();
        }

        public void Reset()
        {
        }
    }
}
