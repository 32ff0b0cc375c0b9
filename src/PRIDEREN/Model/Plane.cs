/*
 * Builds a playable plane by joining its static PlaneData with its saved PlaneInfo. The
 * constructor fetches encounter entities for the data's encounter ids. It pairs each entity with
 * saved info of the same Id, or creates fresh info, and creates an Encounter from each pair. It
 * then points every encounter back at this plane. The constructor mutates both arguments: null
 * lists become empty, and the saved encounter list is replaced. The properties read plane data
 * directly or aggregate over the encounter list, so counts always reflect the encounters' current
 * state.
 */
using UnityEngine;
using System.Collections.Generic;
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    public class Plane
    {

        private PlaneData _data;

        private PlaneInfo _info;

        private List<Encounter> _encounters;

        public Plane(PlaneData planeData, PlaneInfo planeInfo)
        {

            // Initialize the encounter lists
            if (planeData.Encounters == null)
            {

                // The null list is replaced on the passed-in data object itself, so the caller's
                // PlaneData changes too.
                planeData.Encounters = new List<string>();
            }

            if (planeInfo.Encounters == null)
            {

                planeInfo.Encounters = new List<EncounterInfo>();
            }

            // Encounter entities are fetched from the static encounter database in the order of
            // the data's id list. The info list is then filled index by index to match that order.
            List<Entity> encounterEntities = ApplicationContextProxy.StaticDatabaseLocator.Get<IEncounterDatabase>().GetEncounterEntities(planeData.Encounters);
            List<EncounterInfo> encounterInfos = new List<EncounterInfo>(encounterEntities.Count);
            List<Encounter> encounters = new List<Encounter>();

            for (int e = 0; e < encounterEntities.Count; e++)
            {

                EncounterData dummyEncounterData = encounterEntities[e].GetComponent<EncounterData>();

                // Saved info is matched by Id. Entry e of encounterInfos always lines up with
                // entity e.
                encounterInfos.Add(planeInfo.Encounters.Find(x => x.Id == encounterEntities[e].Id) as EncounterInfo);

                // An encounter with no saved info gets a new entry with the entity Id, so it
                // matches the entity Id on a later lookup.
                if (encounterInfos[e] == null)
                {
                    encounterInfos[e] = new EncounterInfo();
                    encounterInfos[e].Id = encounterEntities[e].Id;
                }

                // Null rule and tutorial lists on the entity's encounter data are replaced with
                // empty lists before Encounter.Create runs.
                if (dummyEncounterData.SpecialRulesRef == null)
                {
                    dummyEncounterData.SpecialRulesRef = new List<string>();
                }

                if (dummyEncounterData.TutorialEventsRef == null)
                {
                    dummyEncounterData.TutorialEventsRef = new List<string>();
                }

                // The last four arguments are passed as null.
                encounters.Add(Encounter.Create(encounterEntities[e], encounterInfos[e], null, null, null, null));
            }

            // The saved list is rebuilt in entity order. Saved infos whose Id matches no entity
            // are dropped, and missing ones are added. For example, saved [B, X] with entities [A,
            // B] becomes [new A, B].
            planeInfo.Encounters = encounterInfos;

            _data = planeData;
            _info = planeInfo;
            _encounters = encounters;

            // Update the plane reference in encounters
            for (int e = 0; e < _encounters.Count; e++)
            {
                // Back-references are set only after every encounter exists and the fields are
                // assigned.
                _encounters[e].Plane = this;
            }
        }

        #region Properties

        public string Id
        {
            get
            {
                return _data.Id;
            }
        }

        public string Name
        {
            get
            {
                return _data.Name;
            }
        }

        public string Lore
        {
            get
            {
                return _data.Lore == null ? string.Empty : _data.Lore;
            }
        }

        public bool Unlocked
        {
            get
            {
                // A plane counts as unlocked if the save says so or if its data unlocks it by
                // default.
                return _info.Unlocked || _data.DefaultUnlocked;
            }
        }

        public bool HiddenInStoryMode
        {
            get
            {
                return _data.HiddenInStoryMode;
            }
        }

        public float Progress
        {
            get
            {
                // The fraction of completed encounters is clamped to 0–1. For example, 3 completed
                // out of 4 gives 0.75.
                return Mathf.Clamp01((float)CompletedEncounterCount / (float)EncounterCount);
            }
        }

        public int EncounterCount
        {
            get
            {
                return _encounters.Count;
            }
        }

        public int CompletedEncounterCount
        {
            get
            {
                int completedEncounterCount = 0;

                // The loop recounts on every read, so no cached value can go stale.
                for (int e = 0; e < _encounters.Count; e++)
                {

                    if (_encounters[e].Completed)
                    {

                        completedEncounterCount++;
                    }
                }

                return completedEncounterCount;
            }
        }


        public int UnlockedEncounterCount
        {
            get
            {
                int unlockedEncounterCount = 0;

                for (int e = 0; e < _encounters.Count; e++)
                {

                    if (_encounters[e].Unlocked)
                    {

                        unlockedEncounterCount++;
                    }
                }

                return unlockedEncounterCount;
            }
        }

        public string Background
        {
            get
            {
                return _data.Background;
            }
        }

        public SeriesType PlaneSeries
        {
            get
            {
                return _data.PlaneSeries;
            }
        }

        public List<string> LocalizedParams
        {
            get
            {
                return _data.LocalizedParams;
            }
        }

        public int ObjectivesCount
        {
            get
            {
                int objectivesCount = 0;
                for (int i = 0; i < _encounters.Count; i++)
                {
                    // Sums each encounter's objective count, so this is the total over the whole
                    // plane.
                    objectivesCount += _encounters[i].ObjectiveCount;
                }
                return objectivesCount;
            }
        }

        public int CompletedObjectivesCount
        {
            get
            {
                int completedObjectivesCount = 0;
                for (int i = 0; i < _encounters.Count; i++)
                {
                    completedObjectivesCount += _encounters[i].CompletedObjectiveCount;
                }
                return completedObjectivesCount;
            }
        }

        public float ObjectivesProgress
        {
            get
            {
                // Completed objectives divided by all objectives, clamped. For example, 6 of 8
                // gives 0.75.
                return Mathf.Clamp01((float)CompletedObjectivesCount / (float)ObjectivesCount);
            }
        }

        #endregion

        #region Methods

        public Encounter GetEncounter(string id)
        {
            // Ids are matched with an ordinal, case-sensitive comparison. List.Find returns null
            // when no encounter has that id.
            return _encounters.Find((Encounter encounter) => string.Equals(encounter.Id, id));

        }

        public List<Encounter> GetEncounters()
        {

            // The internal list itself is returned. Adding or removing items changes every count
            // property on this plane.
            return _encounters;

        }

        #endregion
    }
}
