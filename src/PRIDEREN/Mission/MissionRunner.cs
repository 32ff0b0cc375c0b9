/*
 * Decides whether a mission objective condition is met, either from the fight under way or from
 * the player's profile. The constructor scans the assembly once for concrete IMissionBase types
 * carrying MissionResolver and keeps one instance for each objective type they declare.
 * GetProgress and IsComplete look up the resolver by the condition's type and hand it that
 * condition's MissionProgress. The progress is created on first use and kept until ResetProgress,
 * so its state carries over between calls within a fight. Profile conditions are checked directly
 * and never go through a resolver.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    /// <summary>
    /// Holds one resolver per objective type (the classes marked with MissionResolver) and the
    /// progress of each objective condition, by its id, for the fight under way.
    /// </summary>
    public class MissionRunner
    {
        private readonly Dictionary<ObjectiveType, IMissionBase> _resolvers = new Dictionary<ObjectiveType, IMissionBase>();
        private readonly Dictionary<string, MissionProgress> _progress = new Dictionary<string, MissionProgress>();

        public MissionRunner()
        {
            // Resolvers are found by reflection, so a new one only needs the attribute and a
            // parameterless constructor for Activator.CreateInstance; abstract types and types
            // that are not IMissionBase are passed over.
            foreach (Type type in typeof(MissionRunner).Assembly.GetTypes())
            {
                if (type.IsAbstract || !typeof(IMissionBase).IsAssignableFrom(type))
                {
                    continue;
                }

                MissionResolverAttribute attribute = type.GetCustomAttribute<MissionResolverAttribute>(false);
                if (attribute == null || attribute.ObjectiveTypes == null)
                {
                    continue;
                }

                // One instance serves every objective type in its attribute; when two classes
                // claim the same type, the one reached later in GetTypes order overwrites the
                // earlier entry.
                IMissionBase resolver = (IMissionBase)Activator.CreateInstance(type);
                foreach (ObjectiveType objectiveType in attribute.ObjectiveTypes)
                {
                    _resolvers[objectiveType] = resolver;
                }
            }
        }

        public bool HasObjective(ObjectiveType eObjectiveType)
        {
            return _resolvers.ContainsKey(eObjectiveType);
        }

        /// <summary>
        /// Forgets the progress of every condition; called when a fight starts.
        /// </summary>
        public void ResetProgress()
        {
            _progress.Clear();
        }

        public int GetProgress(GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            IMissionBase resolver;
            // An objective type with no resolver gives 0 here and false in IsComplete, not an
            // exception.
            if (!_resolvers.TryGetValue(pObjectiveCondition.ObjectiveType, out resolver))
            {
                return 0;
            }
            return resolver.GetProgress(GetMissionProgress(pObjectiveCondition), pGameStats, pBattleLogTurn, pPlayerController, pEncounter, pObjectiveCondition);
        }

        public bool IsComplete(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            IMissionBase resolver;
            if (!_resolvers.TryGetValue(pObjectiveCondition.ObjectiveType, out resolver))
            {
                return false;
            }
            return resolver.IsComplete(GetMissionProgress(pObjectiveCondition), pGameStats, pPlayerController, pEncounter, pObjectiveCondition);
        }

        /// <summary>
        /// Conditions on the profile rather than a fight: a ProfileInventory condition needs every
        /// listed card or planeswalker owned, a ProfileSegment condition every listed segment tag.
        /// Any other type is not complete.
        /// </summary>
        public bool IsCompleteByProfile(UserProfile pUserProfile, ObjectiveCondition pObjectiveCondition)
        {
            if (pUserProfile == null || pObjectiveCondition == null || pObjectiveCondition.EntityIds == null)
            {
                return false;
            }

            switch (pObjectiveCondition.ObjectiveType)
            {
                case ObjectiveType.ProfileInventory:
                    if (pUserProfile.Collection == null)
                    {
                        return false;
                    }
                    foreach (string id in pObjectiveCondition.EntityIds)
                    {
                        // An id counts as owned when it matches either a card or a planeswalker;
                        // an empty EntityIds list skips the loop, so the condition counts as
                        // complete.
                        if (!pUserProfile.Collection.OwnsCardWithStaticId(id) && !pUserProfile.Collection.HasPlaneswalkerWithStaticId(id))
                        {
                            return false;
                        }
                    }
                    return true;

                case ObjectiveType.ProfileSegment:
                    foreach (string id in pObjectiveCondition.EntityIds)
                    {
                        if (!pUserProfile.HasTag(id))
                        {
                            return false;
                        }
                    }
                    return true;

                default:
                    return false;
            }
        }

        private MissionProgress GetMissionProgress(ObjectiveCondition pObjectiveCondition)
        {
            // A null id is keyed as the empty string, so all conditions without an id share one
            // progress entry.
            string id = pObjectiveCondition.Id ?? string.Empty;
            MissionProgress progress;
            if (!_progress.TryGetValue(id, out progress))
            {
                // Progress is created on first query and stays in the dictionary, updated by the
                // resolver, until ResetProgress clears it.
                progress = new MissionProgress();
                _progress.Add(id, progress);
            }
            return progress;
        }
    }
}
