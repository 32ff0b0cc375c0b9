/*
 * Holds level progression tables loaded from one serialized file, keyed by entity Id. Each
 * experience query first resolves a LevelProgressionData by name, falling back to the first table
 * when the name is unknown. It then reads that table's Levels list, treating level numbers as
 * 1-based indexes into it.
 */
using System.Collections.Generic;
using UnityEngine;
using Export;
using System.Linq;
using Lorrorio.Unity.Serialization;
using PRIDEREN.Service;


namespace PRIDEREN.Data
{
    public class LevelProgressionDatabase : MonoBehaviour, ILevelProgressionDatabase
    {
        private readonly Dictionary<string, Entity> _entity = new Dictionary<string, Entity>();

        public IEnumerator<IServiceRequestStatus> Initialize()
        {
            DB db = SerializationFrontEnd.Accept<DB>(ResourcePaths.LevelProgression);
            db.Init();

            for (int i = 0; i < db.Entities.Count; ++i)
            {
                _entity.Add(db.Entities[i].Id, db.Entities[i]);
            }

            Initialized = true;

            yield return ServiceRequestStatus.Success;
        }

        public bool Initialized { get; private set; }

        public List<Entity> GetGameLevelProgression()
        {
            return _entity.Values.ToList();
        }


        /// <summary>
        /// Scans the values and compares each Id with the name. When none matches, it returns the
        /// first table in dictionary enumeration order; it returns null only when nothing is
        /// loaded.
        /// </summary>
        public LevelProgressionData GetGameLevelProgressionByName(string levelProgressionName)
        {
            List<Entity> _entities = _entity.Values.ToList();

            foreach(Entity entity in _entities)
            {
                if(entity.Id == levelProgressionName)
                {
                    LevelProgressionData levelProgressionData = entity.GetComponent<LevelProgressionData>();

                    return levelProgressionData;
                }
            }
            if(_entities.Count > 0)
            {
                return _entities[0].GetComponent<LevelProgressionData>();
            }
            return null;
        }

        public int GetTotalExperienceForLevel(string levelProgressionName, int level)
        {
            LevelProgressionData data = GetGameLevelProgressionByName(levelProgressionName);
            // Level n reads Levels[n-1]; with three entries, levels 1 to 3 are read and level 4
            // returns 0.
            if(data != null && level <= data.Levels.Count)
            {
                return data.Levels[level - 1].TotalExp;
            }

            return 0;
        }

        public int GetAdditionalExperienceForLevel(string levelProgressionName, int level)
        {
            LevelProgressionData data = GetGameLevelProgressionByName(levelProgressionName);
            if (data != null && level <= data.Levels.Count)
            {
                return data.Levels[level - 1].AdditionalExp;
            }

            return 0;
        }

        /// <summary>
        /// Returns the index of the first entry whose TotalExp exceeds experience, which as a
        /// 1-based level is the last level reached. Example: with TotalExp 0, 100, 250 and
        /// experience 150, the result is 2. Experience at or above every entry returns MaxLevel,
        /// and a missing table returns 1.
        /// </summary>
        public int GetLevelByTotalExperience(string levelProgressionName, int experience)
        {
            LevelProgressionData data = GetGameLevelProgressionByName(levelProgressionName);
            if(data != null)
            {
                for(int i = 0; i < data.Levels.Count; ++i)
                {
                    if (data.Levels[i].TotalExp > experience)
                        return i;
                }

                return data.MaxLevel;
            }
            else
            {
                return 1;
            }
        }

        public void Reset() {}
    }
}
