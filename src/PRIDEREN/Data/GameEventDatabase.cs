/*
 * Loads game event entities from every serialized .bytes file in a GameData/Events folder and
 * answers lookups over them. Initialize merges all the files into one Id-keyed dictionary. Each
 * lookup reads that dictionary and returns null, or skips the id, when the id is absent. The
 * component getters take objective, reward or team display data from the matching entity.
 */
using System.Collections.Generic;
using UnityEngine;
using Export;
using System.IO;
using System.Linq;
using Lorrorio.Unity.Serialization;
using PRIDEREN.Service;

namespace PRIDEREN.Data
{
    public class GameEventDatabase : MonoBehaviour, IGameEventDatabase
    {
        /// <summary>
        /// Holds the event entities from all files, keyed by Id. Add throws on an Id repeated
        /// across files, which ends Initialize before Initialized is set.
        /// </summary>
        private readonly Dictionary<string, Entity> _entity = new Dictionary<string, Entity>();

        private static string GameEventsResourcePath
        {
            get
            {
                // Goes one level up from Application.dataPath, so the events folder sits beside
                // the data folder rather than inside it.
                return Path.Combine(Application.dataPath, "../GameData/Events");
            }
        }

        /// <summary>
        /// All loading runs on the first MoveNext, before the single Success status is yielded. A
        /// missing folder makes Directory.GetFiles throw.
        /// </summary>
        public IEnumerator<IServiceRequestStatus> Initialize()
        {
            string[] eventFiles = Directory.GetFiles(GameEventsResourcePath);

            foreach(string eventFile in eventFiles)
            {
                // Both tests are substring checks on the full path, so "a.bytes" is loaded and its
                // Unity sidecar "a.bytes.meta" is skipped.
                if(eventFile.Contains(".bytes") && !eventFile.Contains(".meta"))
                {
                	DB db = SerializationFrontEnd.Accept<DB>(eventFile);
	                db.Init();

	                for (int i = 0; i < db.Entities.Count; ++i)
	                {
	                    _entity.Add(db.Entities[i].Id, db.Entities[i]);
	                }
                }
            
            }
           

            Initialized = true;

            yield return ServiceRequestStatus.Success;
        }

        public bool Initialized { get; private set; }

        /// <summary>
        /// Returns the entities found, in the order of ids, and skips unknown ids; a repeated id
        /// adds that entity twice. GetGameEventChapters below works the same way.
        /// </summary>
        public List<Entity> GetGameEventNodes(List<string> ids)
        {
            List<Entity> returnList = new List<Entity>();

            for (int i = 0; i < ids.Count; i++)
            {
                Entity dataObject = null;

                if (!_entity.TryGetValue(ids[i], out dataObject))
                    continue;

                returnList.Add(dataObject);
            }

            return returnList;
        }

        public List<Entity> GetGameEventChapters(List<string> ids)
        {
            List<Entity> returnList = new List<Entity>();

            for (int i = 0; i < ids.Count; i++)
            {
                Entity dataObject = null;

                if (!_entity.TryGetValue(ids[i], out dataObject))
                    continue;

                returnList.Add(dataObject);
            }

            return returnList;
        }

        public ObjectiveData GetGameEventObjective(string id)
        {
        	Entity entity = null;
    		if(_entity.TryGetValue(id, out entity))
    		{
    			return entity.GetComponent<ObjectiveData>();
    		}

    		return null;
        }

        public RewardsData GetGameEventReward(string id)
        {
        	Entity entity = null;
    		if(_entity.TryGetValue(id, out entity))
    		{
    			return entity.GetComponent<RewardsData>();
    		}

    		return null;
    		
        }

        public List<Entity> GetGameEvents()
        {
        	return _entity.Values.ToList();
        }

        public Entity GetGameEvent(string id)
        {
        	Entity entity = null;
    		if (!_entity.TryGetValue(id, out entity))
        	{
            	return null;
        	}

        	return entity;
        }

        /// <summary>
        /// Copies the values and returns the first entity whose Tags contains tag, in dictionary
        /// enumeration order, or null when none does.
        /// </summary>
        public Entity GetGameEventByTag(string tag)
        {
        	List<Entity> _entities = _entity.Values.ToList();

            foreach(Entity entity in _entities)
            {
	            if(entity.Tags.Contains(tag))
	            {
	            	return entity;
	            }
	        }

	        return null;
        }

        public TeamDisplayData GetGameEventTeam(string sTeamEntityId)
        {
        	Entity entity = null;
    		if(_entity.TryGetValue(sTeamEntityId, out entity))
    		{
    			return entity.GetComponent<TeamDisplayData>();
    		}

    		return null;
        }

        public void Reset() {}

    }
}
