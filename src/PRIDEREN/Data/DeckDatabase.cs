/*
 * Loads deck entities from one DB into a dictionary keyed by entity Id at Initialize, and returns
 * them as a fresh list or by id.
 */
using System.Collections.Generic;
using System.Linq;
using PRIDEREN.Service;
using UnityEngine;

namespace PRIDEREN.Data
{
	public class DeckDatabase : MonoBehaviour, IDeckDatabase
    {
	    private readonly Dictionary<string, Entity> _entity = new Dictionary<string, Entity>();

        public bool Initialized { get; private set; }

        public IEnumerator<IServiceRequestStatus> Initialize()
	    {
            DB db = Export.SerializationFrontEnd.Accept<DB>(ResourcePaths.Decks);

            db.Init();

            for (int i = 0; i < db.Entities.Count; i++)
            {
                // Dictionary.Add throws if two entities share an Id.
                _entity.Add(db.Entities[i].Id, db.Entities[i]);
            }

            Initialized = true;

            yield return ServiceRequestStatus.Success;
	    }

	    public List<Entity> GetDecks()
        {
            // ToList copies the values, so callers may change the result.
            return _entity.Values.ToList();
	    }

	    /// <summary>
	    /// For an unknown id, logs an error and returns null.
	    /// </summary>
	    public Entity GetDeck(string id)
        {
            Entity result;

            if (!_entity.TryGetValue(id, out result))
            {
                Debug.LogErrorFormat("Could not find deck with id <{0}>", id);
                return null;
            }

            return result;
	    }

	    public void Reset()
        {

	    }
    }
}
