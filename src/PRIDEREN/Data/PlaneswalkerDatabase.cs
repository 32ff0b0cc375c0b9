/*
 * Loads planeswalker entities from every .bytes file in a folder or, if that folder is absent,
 * from a single file. Each entity goes into an Id-keyed dictionary. Entities that carry
 * PlaneswalkerData with Playable set also go into a separate playable list. If neither source
 * exists, the dictionary stays empty and the playable list stays null, yet Initialized still
 * becomes true.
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
    public class PlaneswalkerDatabase : MonoBehaviour, IPlaneswalkerDatabase
    {
        /// <summary>
        /// The playable subset of m_dPlaneswalkers, in load order; null until a source is loaded.
        /// </summary>
        private IEnumerable<Entity> m_lPlayablePlaneswalkers;
        private readonly Dictionary<string, Entity> m_dPlaneswalkers = new Dictionary<string, Entity>();

        public IEnumerator<IServiceRequestStatus> Initialize()
        {
            if(Directory.Exists(ResourcePaths.GamePlaneswalkersResourcePath))
            {
                List<Entity> lPlayablePlaneswalkers = new List<Entity>();
                
                string[] planewalkerFiles = Directory.GetFiles(ResourcePaths.GamePlaneswalkersResourcePath);

                foreach (string planeswalkerFile in planewalkerFiles)
                {
                    // A ".bytes.meta" path matches both tests, so it is skipped.
                    if (planeswalkerFile.Contains(".bytes") && !planeswalkerFile.Contains(".meta"))
                    {
                        var db = SerializationFrontEnd.Accept<DB>(planeswalkerFile);
                        db.Init();

                        for (int i = 0; i < db.Entities.Count; ++i)
                        {
                            var entity = db.Entities[i];
                            // Add throws on an Id repeated across files.
                            m_dPlaneswalkers.Add(entity.Id, entity);

                            var playableComponent = entity.GetComponent<PlaneswalkerData>();
                            if (playableComponent != null && playableComponent.Playable)
                            {
                                lPlayablePlaneswalkers.Add(entity);
                            }
                        }
                    }

                }

                // Assigned only after the last file, so the list covers playable entities from
                // every file.
                m_lPlayablePlaneswalkers = lPlayablePlaneswalkers.AsEnumerable<Entity>();
            }
            else
            {
                // Fallback to the single file, with the same filtering as the folder path.
                if (File.Exists (ResourcePaths.Planeswalkers))
                {
                    var db = SerializationFrontEnd.Accept<DB>(ResourcePaths.Planeswalkers);
                    db.Init();

                    List<Entity> lPlayablePlaneswalkers = new List<Entity>();
                    for (int i = 0; i < db.Entities.Count; ++i)
                    {
                        var entity = db.Entities[i];
                        m_dPlaneswalkers.Add(entity.Id, entity);

                        var playableComponent = entity.GetComponent<PlaneswalkerData>();
                        if (playableComponent != null && playableComponent.Playable)
                        {
                            lPlayablePlaneswalkers.Add(entity);
                        }
                    }

                    m_lPlayablePlaneswalkers = lPlayablePlaneswalkers.AsEnumerable<Entity>();
                }
            }

            Initialized = true;

            yield return ServiceRequestStatus.Success;
        }

		public bool Initialized { get; private set; }

        public IEnumerable<Entity> GetAllPlaneswalkers()
        {
            return m_dPlaneswalkers.Values;
        }

        public IEnumerable<Entity> GetPlayablePlaneswalkers()
        {
            // Returns null when no source was found.
            return m_lPlayablePlaneswalkers;
        }

        public Entity GetPlaneswalker(string id)
        {
            Entity e;
            // On a miss, TryGetValue leaves e null, and that null is returned.
            m_dPlaneswalkers.TryGetValue(id, out e);

            return e;
        }
        
        public void Reset() { }
    }
}
