/*
 * Loads series entities from their serialized DB resource into an id-keyed dictionary, then
 * answers whole-list and by-id lookups from it. Before Initialize the dictionary is empty, so
 * lookups give an empty list or null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Export;

namespace PRIDEREN.Data
{
    public interface ISeriesDatabase : IDatabase
    {
        List<Entity> GetSeries();
        Entity GetSerie(string id);
    }

    public class SeriesDatabase : MonoBehaviour, ISeriesDatabase
    {
        private readonly Dictionary<string, Entity> _series = new Dictionary<string, Entity>();

        public bool Initialized { get; private set; }

        public IEnumerator<PRIDEREN.Service.IServiceRequestStatus> Initialize()
        {
            DB db = SerializationFrontEnd.Accept<DB>(ResourcePaths.Series);
            db.Init();
            
            for (int i = 0; i < db.Entities.Count; i++)
            {
                // Dictionary.Add throws ArgumentException if two entities share an id, which ends
                // the load before Initialized is set.
                _series.Add(db.Entities[i].Id, db.Entities[i]);
            }
            
            Initialized = true;

            yield return PRIDEREN.Service.ServiceRequestStatus.Success;
        }

        public List<Entity> GetSeries()
        {
            var series = _series.Values.ToList();
            return series;
        }

        public Entity GetSerie(string id)
        {
            Entity entity = null;
            // An unknown id yields null rather than an exception; a null id makes TryGetValue
            // throw ArgumentNullException.
            if (!_series.TryGetValue(id, out entity))
            {
                return null;
            }
            else
            {
                return entity;
            }
        }

        public void Reset()
        {

        }
    }
}
