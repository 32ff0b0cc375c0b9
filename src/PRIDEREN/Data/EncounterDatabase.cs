/*
 * Builds one EncounterDataDB from the first source that exists, then answers lookups against it. A
 * story-mode resource directory is checked first, and its .bytes files are merged into an empty
 * DB. Next is a single story-mode file, and last the DB from
 * EncounterSerializer.GetEncounterDbSplit. Initialize finishes synchronously in one step. Id
 * lookups scan the entity list linearly, reference lookups go through GetEntityComponent, and the
 * Create methods add new entities through the same DB.
 */
using System.Collections.Generic;
using System.IO;
using PRIDEREN.Service;
using UnityEngine;

namespace PRIDEREN.Data
{
    public class EncounterDatabase : MonoBehaviour, IEncounterDatabase
    {
        private EncounterDataDB m_pEncounterDB;

        public bool Initialized { get; private set; }

        public IEnumerator<IServiceRequestStatus> Initialize()
        {
            if (Directory.Exists(ResourcePaths.GameStoryModeResourcePath))
            {
                m_pEncounterDB = new EncounterDataDB();
                // Starts with an empty entity list so every matching file's entities can be
                // appended by AddEntities.
                m_pEncounterDB.Entities = new List<Entity>();
                m_pEncounterDB.Init();

                // GetFiles lists only the top level of the directory, so files in subfolders are
                // not merged.
                string[] vFiles = Directory.GetFiles(ResourcePaths.GameStoryModeResourcePath);
                foreach (string sFile in vFiles)
                {
                    // A substring test: "a.bytes" is accepted, while "a.bytes.meta" is skipped
                    // because it contains ".meta".
                    if (sFile.Contains(".bytes") && !sFile.Contains(".meta"))
                    {
                        var pDB = Export.SerializationFrontEnd.Accept<DB>(sFile);
                        pDB.Init();

                        m_pEncounterDB.AddEntities(pDB.Entities);
                    }
                }
            }
            else if (File.Exists(ResourcePaths.StoryMode))
            {
                m_pEncounterDB = Export.SerializationFrontEnd.Accept<EncounterDataDB>(ResourcePaths.StoryMode);
                m_pEncounterDB.Init();
            }
            else
            {
                m_pEncounterDB = EncounterSerializer.GetEncounterDbSplit();
                m_pEncounterDB.Init();
            }

            Initialized = true;

            yield return ServiceRequestStatus.Success;
        }

        public List<EncounterData> GetEncounters()
        {
            return m_pEncounterDB.Encounters;
        }

        /// <summary>
        /// The results follow the order of ids. Null or empty ids, unknown ids and entities without
        /// EncounterData are skipped. A repeated id yields a repeated result. Each lookup is a
        /// linear Find returning the first match.
        /// </summary>
        public List<EncounterData> GetEncounters(List<string> ids)
        {
            List<EncounterData> vRet = new List<EncounterData>();

            for (int i = 0; i < ids.Count; i++)
            {
                if (string.IsNullOrEmpty(ids[i]))
                {
                    continue;
                }

                var pEntity = m_pEncounterDB.Entities.Find(e => e.Id == ids[i]);
                if (pEntity == null)
                {
                    continue;
                }

                EncounterData pEncounter = pEntity.GetComponent<EncounterData>();

                if (pEncounter != null)
                {
                    vRet.Add(pEncounter);
                }
            }

            return vRet;
        }

        /// <summary>
        /// Same filtering as GetEncounters(ids), except that entities are returned even when they
        /// lack EncounterData.
        /// </summary>
        public List<Entity> GetEncounterEntities(List<string> ids)
        {
            List<Entity> vRet = new List<Entity>();

            for (int i = 0; i < ids.Count; i++)
            {
                if (string.IsNullOrEmpty(ids[i]))
                {
                    continue;
                }

                var pEntity = m_pEncounterDB.Entities.Find(e => e.Id == ids[i]);
                if (pEntity == null)
                {
                    continue;
                }

                vRet.Add(pEntity);
            }

            return vRet;
        }

        /// <summary>
        /// List.Find returns null when no encounter has that id.
        /// </summary>
        public EncounterData GetEncounter(string id)
        {
            return m_pEncounterDB.Encounters.Find(e => e.Id == id);
        }

        /// <summary>
        /// Each Create method asks the DB for a new entity with a single component type:
        /// RewardsData here, ObjectiveData and EncounterData below.
        /// </summary>
        public Entity CreateEncounterReward()
        {
            return m_pEncounterDB.CreateEntity("Reward", new string[] { "reward_protocol" }
                                                       , new System.Type[] { typeof(RewardsData) });
        }

        public Entity CreateEncounterObjective()
        {
            return m_pEncounterDB.CreateEntity("EncounterObjective"
                                                        , new string[0]
                                                        , new System.Type[] { typeof(ObjectiveData) });
        }

        public Entity CreateEncounter()
        {
            return m_pEncounterDB.CreateEntity("Encounter"
                                                        , new string[0]
                                                        , new System.Type[] { typeof(EncounterData) });
        }

        public ObjectiveData GetEncounterObjective(string objectiveRef)
        {
            return m_pEncounterDB.GetEntityComponent<ObjectiveData>(objectiveRef);
        }

        /// <summary>
        /// Chains two lookups: objective reference → its RewardRef → RewardsData. Returns null when
        /// the objective is missing.
        /// </summary>
        public RewardsData GetEncounterObjectiveReward(string objectiveRef)
        {
            ObjectiveData pObjective = GetEncounterObjective(objectiveRef);
            if (pObjective != null)
            {
                return GetEncounterReward(pObjective.RewardRef);
            }

            return null;
        }

        public RewardsData GetEncounterReward(string rewardRef)
        {
            return m_pEncounterDB.GetEntityComponent<RewardsData>(rewardRef);
        }

        public EncounterSpecialRuleData GetEncounterSpecialRule(string specialRuleRef)
        {
            return m_pEncounterDB.GetEntityComponent<EncounterSpecialRuleData>(specialRuleRef);
        }

        public EncounterTutorialEventData GetEncounterTutorialEvent(string tutorialEventRef)
        {
            return m_pEncounterDB.GetEntityComponent<EncounterTutorialEventData>(tutorialEventRef);
        }

        public void Reset()
        {

        }
    }
}
