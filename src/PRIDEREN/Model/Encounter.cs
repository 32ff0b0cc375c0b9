/*
 * Wraps one playable encounter: its static data, the player's saved progress info, objectives,
 * special rules, tutorial events, environment and the opponent's planeswalker and deck. Create
 * resolves the referenced objectives, rules, tutorial events and environment from the static
 * databases and hands them to the constructor. The constructor points each child back at this
 * encounter and picks the opponent from a PvP match or from the encounter data. During play the
 * encounter is queried per turn through EvaluateSpecialRule and the tutorial index, and UpdateInfo
 * copies fresh progress into the shared info object and re-links objective progress.
 */
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Service;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PRIDEREN.Model
{
    public class Encounter
    {
		private readonly Entity _entity;
		private readonly EncounterData _data;
		private readonly EncounterInfo _info;
        /// <summary>
        /// Cached by the OpponentData getter; stays null until first read, and stays null while the
        /// entity has no such component.
        /// </summary>
        private OpponentData m_pOpponentData;
		private Planeswalker _opponentPlaneswalker;
        private Deck _opponentDeck;
        private readonly EnvironmentData _environment;
        private readonly List<EncounterObjective> _objectives;
        private readonly List<EncounterSpecialRule> _specialRules;
        private readonly List<EncounterTutorialEvent> _tutorialEvents;        
        /// <summary>
        /// Not set by the constructor; Next reads it, so it must be assigned before Next is used.
        /// </summary>
        private Plane _plane;

        private readonly GameEvent _gameEvent;

		/// <summary>
		/// Non-null only for PvP encounters; IsPvP and the opponent selection in the constructor
		/// both key off it.
		/// </summary>
		private readonly ServiceResponseEventMatch _match;

		private Planeswalker _selectedPlaneswalker;
		private Deck _selectedDeck;
        private List<RewardData> _rewardsOnLost;

        public Plane Plane
        {
            get { return _plane; }
            set { _plane = value; }
        }

		/// <summary>
		/// Usually reached through Create, which resolves the child lists. The lists are stored by
		/// reference, not copied, and the objective, special rule and tutorial event lists must be
		/// non-null.
		/// </summary>
		public Encounter (Entity entity, EncounterData data, EncounterInfo info, List<EncounterObjective> objectives, EnvironmentData environment, List<EncounterSpecialRule> specialRules, List<EncounterTutorialEvent> tutorialEvents, GameEvent gameEvent, ServiceResponseEventMatch match)
		{
			_entity = entity;
			_data = data;
            _info = info;
            _objectives = objectives;

            for (int i = 0; i < _objectives.Count; i++)
            {
                // Back-references let each objective reach its owning encounter.
                _objectives[i].Encounter = this;                
            }

            // Removes only the first objective that has a Win condition with value 0, so that
            // objective no longer counts in ObjectiveCount, Completed or CompletedObjectiveCount.
            var goWin = _objectives.Find(obj => obj.Conditions.Find(c => c.ObjectiveType == ObjectiveType.Win && c.Value.Value == 0) != null);
            if (goWin != null) {
                _objectives.Remove(goWin);
            }
            
            _specialRules = specialRules;
            for (int i = 0; i < _specialRules.Count; i++)
            {
                _specialRules[i].Encounter = this;
            }

            _environment = environment;
            _tutorialEvents = tutorialEvents;
            for (int i = 0; i < _tutorialEvents.Count; i++)
            {
                _tutorialEvents[i].Encounter = this;
            }
            
            _gameEvent = gameEvent;

			_match = match;

            // On lost encounters rewards
            if (data.RewardOnLost != null)
            {
                if (gameEvent == null)
                {
                    // Loss reward references resolve against the encounter database for standalone
                    // encounters and against the game event database when the encounter belongs to
                    // an event.
                    _rewardsOnLost = ApplicationContextProxy.StaticDatabaseLocator.Get<IEncounterDatabase>().GetEncounterReward(data.RewardOnLost).Rewards;
                }
                else
                {
                    _rewardsOnLost = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameEventDatabase>().GetGameEventReward(data.RewardOnLost).Rewards;
                }
            }
            else
            {
                // An empty list, not null, when no loss reward is configured, so callers can
                // iterate without checks.
                _rewardsOnLost = new List<RewardData>();
            }

            // A fresh entity with a random Guid and an empty DeckData component backs the opponent
            // deck in both branches below.
            var opponentDeckEntity = new Entity(Guid.NewGuid());
            opponentDeckEntity.AddComponent<DeckData>();
            
			// assignment of Planeswalker opponent
            if (match != null && match.Planeswalker != null && !String.IsNullOrEmpty(match.Planeswalker.StaticId))
            {
                // Reads this.Match, which depends on _match having been assigned above; moving
                // that assignment below this block would break the lookup.
                var entityReference = ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>().GetPlaneswalker(this.Match.Planeswalker.StaticId);
                // Passes true here, where Create passes false for the player's static
                // planeswalker.
                _opponentPlaneswalker = new Planeswalker(entityReference, match.Planeswalker, true);
                _opponentDeck = new Deck(opponentDeckEntity, match.Deck);
            }
			else
			{
                // Non-PvP encounters, and matches whose planeswalker has no static id, fall back
                // to the planeswalker and deck defined in the encounter data.
                var entityReference = ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>().GetPlaneswalker(data.Planeswalker.StaticId);
                _opponentPlaneswalker = new Planeswalker(entityReference, data.Planeswalker, true);
                _opponentDeck = new Deck(opponentDeckEntity, data.Deck);
			}
		}

        public Entity Entity
        {
            get { return _entity; }
        }

        public EncounterData Data
        {
            get { return _data; }
        }

        public EncounterInfo Info
        {
            get { return _info; }
        }

		public Planeswalker OpponentPlaneswalker
		{
			get { return _opponentPlaneswalker; }
		}

        public OpponentData OpponentData
        {
            get
            {
                if (m_pOpponentData == null)
                {
                    m_pOpponentData = _entity.GetComponent<OpponentData>();
                }
                return m_pOpponentData;
            }
        }
        
        public Deck OpponentDeck
        {
            get { return _opponentDeck; }
        }

        public string Id
        {
            get { return _entity.Id; }
        }

        public string MixpanelTracker
        {
            get { return _entity.MixpanelTracker; }           
        }

        public bool Unlocked
        {
            get { return _info.Unlocked; }
            set { _info.Unlocked = value; }
        }

        public string PlaneswalkerColors
        {
            get { return _info.PlaneswalkerColors; }
            set { _info.PlaneswalkerColors = value; }
        }

        public int CompletedCount
        {
            get { return _info.Completed; }
            set { _info.Completed = value; }
        }

        /// <summary>
        /// True as soon as any remaining objective is completed; otherwise it falls back to the
        /// saved completion count, so an encounter finished at least once counts as completed even
        /// with no completed objective.
        /// </summary>
        public bool Completed
        {
            get 
            { 
                for (int i=0;i<_objectives.Count;i++)
                {

                    if (_objectives[i].Completed)
                        return true;                   
                }

                return CompletedCount > 0; 
            }            
        }

        public int ObjectiveCount
        {
            get { return _objectives.Count; }
        }

        private ElligibilityData _eligibility;

        public ElligibilityData Eligibility
        {
            get 
            {
                // Same lazy caching as OpponentData; a missing component yields null, and the
                // lookup repeats on the next read.
                if (_eligibility == null)
                {
                    _eligibility = _entity.GetComponent<ElligibilityData>();
                }
                return _eligibility;
            }
        }

        /// <summary>
        /// Counts over the objectives left after the constructor's removal; for example, three
        /// objectives with two completed return 2.
        /// </summary>
        public int CompletedObjectiveCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < _objectives.Count; i++)
                {
                   if (_objectives[i].Completed)
                   {
                        count++;
                   }                                           
                }

                return count;
            }
        }

        public bool IsPartOfAnEvent
        {
            get { return _gameEvent != null; }
        }

        public bool IsPvP
		{
			get { return _match != null; }
		}

		public GameEvent GameEvent
        {
            get { return _gameEvent; }
        }

		public Planeswalker SelectedPlaneswalker
		{
			get { return _selectedPlaneswalker; }
			set { _selectedPlaneswalker = value; }
		}

		public Deck SelectedDeck
		{
			get { return _selectedDeck; }
			set { _selectedDeck = value; }
		}

		public ServiceResponseEventMatch Match
		{
			get { return _match; }
		}

        public List<RewardData> RewardsOnLost
        {
            get { return _rewardsOnLost; }
        }

        public EncounterSpecialRuleData GetSpecialRuleByType(EncounterSpecialRulesType type)
        {
            // Returns the data of the first rule whose type matches, or null if none does.
            var result = _specialRules.Find(x => x.Data.SpecialRuleType == type);
            return result != null ? result.Data : null;
        }

		/// <summary>
		/// Index into the tutorial event list; it starts at 0 and is advanced from outside through
		/// TutorialIndex.
		/// </summary>
		int _tutorialCurrentIndex;

		public EncounterTutorialEvent CurrentTutorial
		{
			get
			{
                // Once the index reaches the end of the list, no tutorial is current and null is
                // returned.
                if(_tutorialEvents.Count > _tutorialCurrentIndex)
                {
				    return _tutorialEvents[_tutorialCurrentIndex];
                }
                return null;
			}
		}

        public int TutorialIndex
        {
            get { return _tutorialCurrentIndex; }
            set { _tutorialCurrentIndex = value; }
        }

        public EnvironmentData Environment
        {
            get { return _environment; }
        }

		public Encounter Next
		{
			get
			{
				// Encounter does not override Equals, so IndexOf looks for this exact instance;
				// the plane must hold the same object, not a rebuilt copy.
				var encounters = _plane.GetEncounters();

				var index = encounters.IndexOf(this);

				// element not found in the encounter collection
				if (index < 0) return null;

				// Is last element
				if (index >= encounters.Count - 1) return null;

				// For example, with four encounters and this one at index 2, the one at index 3 is
				// returned; at index 3 the check above returns null.
				return encounters[index + 1];
			}
		}

        public int Level
        {
            get { return _data.Level; }
        }

        public string AssignDeckNodeId
        {
            // Requires an OpponentData component on the entity.
            get { return OpponentData.AssignDeckNodeId; }
        }

        public bool DoNotConsiderPlaneswalker
        {
            get { return _data.DoNotConsiderPlaneswalker; }
        }

        /// <summary>
        /// Copies each field into the existing info object instead of replacing it, so the
        /// properties reading _info see the new values.
        /// </summary>
        public void UpdateInfo(EncounterInfo newInfo)
        {
            _info.Completed = newInfo.Completed;
            _info.Deck = newInfo.Deck;
            _info.Id = newInfo.Id;
            _info.LastRefillTimestamp = newInfo.LastRefillTimestamp;
            // The objectives list itself is shared with newInfo, not copied.
            _info.Objectives = newInfo.Objectives;

            for (int i = 0; i < _objectives.Count; i++)
            {
                // Objectives are matched by Id; an objective with no match in the new list keeps
                // its previous progression info.
                var objInfo = _info.Objectives.Find(x => x.Id == _objectives[i].Id);
                if (objInfo != null)
                {
                    _objectives[i].SetProgression(objInfo);
                }
            }

            _info.PlaneswalkerColors = newInfo.PlaneswalkerColors;
            _info.PointsUsed = newInfo.PointsUsed;
            _info.Unlocked = newInfo.Unlocked;
        }

        /// <summary>
        /// Replaces the opponent chosen in the constructor; OpponentPlaneswalker and OpponentDeck
        /// return these afterwards.
        /// </summary>
        public void SetEncounterOpponent(Planeswalker planeswalker, Deck deck)
        {
            _opponentPlaneswalker = planeswalker;
            _opponentDeck = deck;
        }

        #region Objectives
        
        /// <summary>
        /// Returns the live list, so changes made by callers affect this encounter's counts.
        /// </summary>
        public List<EncounterObjective> GetObjectives()
        {
            return _objectives;
        }

        #endregion

        #region Utilities
        public void Unlock()
        {
            _info.Unlocked = true;
        }

        public void Lock()
        {
            _info.Unlocked = false;
        }

        public bool IsRewardNode()
        {
            // Judges by the first objective only and needs at least one objective; an empty list
            // throws.
            return _objectives[0].ObjectiveType == ObjectiveType.RewardNode;
        }

        public EncounterObjective GetWinObjective()
        {
            // Matches only an objective whose single condition is Win, compared with Equal,
            // against 1; an objective that also has other conditions is not returned.
            return _objectives.Find(o=> o.Conditions.Find(obj => obj.ObjectiveType == ObjectiveType.Win 
                                                           && obj.Value.ComparisonType == ComparisonType.Equal 
                                                           && obj.Value.Value == 1) != null && o.Conditions.Count == 1);
        }
        #endregion

        #region Special Rule
        public List<EncounterSpecialRule> GetSpecialRules()
        {
            return _specialRules;
        }
        #endregion

        #region Tutoral Events
        public List<EncounterTutorialEvent> GetTutorialEvents()
        {
            return _tutorialEvents;
        }
        #endregion

        #region AI 
        /// <summary>
        /// Missing data and an empty setting both yield an empty string rather than null; the two
        /// resolver getters below follow the same pattern.
        /// </summary>
        public string GetAIGemSwapResolver()
        {
            if (_data == null || String.IsNullOrEmpty(_data.AISwapGemResolver))
                return string.Empty;

            return _data.AISwapGemResolver;
        }

        public string GetAIPlaneswalkerAbilitiesResolver()
        {
            if (_data == null || String.IsNullOrEmpty(_data.AIPlaneswalkerAbilitiesResolver))
                return string.Empty;

            return _data.AIPlaneswalkerAbilitiesResolver;
        }

        public string GetVanguardAbilityResolver()
        {
            if (_data == null || String.IsNullOrEmpty(_data.VanguardAbilityResolver))
                return string.Empty;

            return _data.VanguardAbilityResolver;
        }
        #endregion

        public bool IsTutorial
        {
            get { return _data.IsTutorial; }
        }

        public bool SkipResultScreen
        {
            get { return _data.SkipResultScreen; }
        }

        /// <summary>
        /// Parses the rule's Turn string, of the form lower, lower-upper or lower-upper;step, with
        /// * meaning no upper limit, and checks iCurrentTurn against it. Example '5-10;2': bounds 5
        /// and 10, step 2, so turn 7 gives (7-5)%2 = 0 and is allowed, turn 8 gives 1 and is not,
        /// and turn 11 is out of range. '5' alone allows only turn 5. An empty string leaves both
        /// bounds at -1 and disallows every turn. Non-numeric parts make Int32.Parse throw.
        /// </summary>
        protected bool IsAllowedInThisTurn(EncounterSpecialRuleData pRule, int iCurrentTurn)
        {
            string sTurn = pRule.Turn;

            // The lower and upper bounds of the special rule in the form of 'Lower-Upper'
            int iLowerBound = -1, iUpperBound = -1;
            // The interval size for when allowing the special rule, e.g. only on every 3rd turn. Defaults to 1 (= everytime within the range)
            int iRepetition = 1;

            if (sTurn.Length >= 1)
            {
                string[] pRange = null;

                // check for a repetition and split at an expected semicolon
                var pRangeRep = sTurn.Split(';');
                // More than one ';' produces more than two parts and is rejected by the exception
                // below.
                if (pRangeRep.Length <= 2)
                {
                    pRange = pRangeRep[0].Split('-');
                    if (pRangeRep.Length == 2)
                    {
                        iRepetition = Int32.Parse(pRangeRep[1]);
                    }
                }
                else
                {
                    throw new Exception("Turn Attribute is not well formated. Expected pattern: x-y;z (e.g. 5-10;2 or 5-*;5)");
                }

                // Has the form of  a-b where b can be * for infinity. a is the start, b the end block until continuation
                if (pRange.Length == 1)
                {
                    // A single number makes a one-turn range.
                    iLowerBound = Int32.Parse(pRange[0]);
                    iUpperBound = iLowerBound;
                }
                else if (pRange.Length == 2)
                {
                    iLowerBound = Int32.Parse(pRange[0]);
                    if (pRange[1] == "*")
                    {
                        // '*' makes the range open-ended.
                        iUpperBound = Int32.MaxValue;
                    }
                    else
                    {
                        iUpperBound = Int32.Parse(pRange[1]);
                    }
                }
                else
                {
                    throw new Exception("Turn Attribute is not well formated. Expected pattern: x-y (e.g. 5-10 or 5-*)");
                }
            }

            // No valid settings at all, therefore disallow
            if (iLowerBound == -1 && iUpperBound == -1)
                return false;

            // Within the 'range'?
            if (iCurrentTurn >= iLowerBound && iCurrentTurn <= iUpperBound)
            {
                // Within the repetition/skipping rule?
                return (iCurrentTurn - iLowerBound) % iRepetition == 0;
            }

            return false;
        }

		/// <summary>
		/// Collects the data of every rule whose trigger point matches pEvent and whose Turn
		/// pattern allows iCurrentTurn. It then filters by side: Player rules apply on the player's
		/// turn and Opponent rules on the opponent's. A rule flagged for both sides is still added
		/// only once, because the two checks exclude each other. Returns an empty list when nothing
		/// applies.
		/// </summary>
		public List<EncounterSpecialRuleData> EvaluateSpecialRule(EncounterTutorialEventType pEvent, int iCurrentTurn, bool bIsPlayerTurn)
		{
			var mLstResult = new List<EncounterSpecialRuleData>();
			foreach (var rule in _specialRules)
			{		
				if (rule.Data.TriggerPoint == pEvent && IsAllowedInThisTurn(rule.Data, iCurrentTurn))
				{
                    if (rule.Data.Player && bIsPlayerTurn)
                    {
						mLstResult.Add(rule.Data);
                    }

                    if (rule.Data.Opponent && !bIsPlayerTurn)
                    {
						mLstResult.Add(rule.Data);
                    }
				}
			}

			return mLstResult;
		}

		public bool IsMatchmakingOpponent()
		{
			// A missing OpponentData component counts as not matchmaking.
			return OpponentData != null ? OpponentData.Type == OpponentType.Matchmaking : false;
		}

        public int GetTeam()
        {
            return OpponentData.Team;
        }

        /// <summary>
        /// Looks up each opponent node id in the owning game event and collects that encounter's
        /// team. Ids the event cannot find are skipped, and a missing node list gives an empty
        /// list. Needs OpponentData and, when nodes are listed, a GameEvent.
        /// </summary>
        public List<int> GetOpponentsTeams()
        {
            List<int> pTeams;
            if (OpponentData.OpponentNodes != null)
            {
                pTeams = new List<int> ( OpponentData.OpponentNodes.Count );

                foreach (var sId in OpponentData.OpponentNodes)
                {
                    var pOpp = this.GameEvent.GetEncounter( sId );
                    if( pOpp != null )
                        pTeams.Add( pOpp.OpponentData.Team );
                }                
            }
            else
            {
                pTeams = new List<int>( 0 );
            }

            return pTeams;
        }

        /// <summary>
        /// True only when a tutorial is current and its BlockInputs list contains the given block
        /// type.
        /// </summary>
        public bool IsCurerntTutorialBlockInput(EncounterTutorialBlockInputData eBlockType)
        {
            bool bReturnIsInput = false;

            if (this.CurrentTutorial != null)
            {
                if (this.CurrentTutorial.Data.BlockInputs != null && 
                    this.CurrentTutorial.Data.BlockInputs.Contains(eBlockType))
                {
                    bReturnIsInput = true;
                }
            }

            return bReturnIsInput;
        }

        /// <summary>
        /// Builds an encounter from an entity holding EncounterData and from the saved info.
        /// Objective infos are rebuilt in ObjectivesRef order: a saved info with the same Id is
        /// reused, otherwise a new unlocked one is created. info.Objectives is then replaced by
        /// this list, so saved infos that are not referenced are dropped. Objective data comes from
        /// the game event database when gameEvent is given; special rules and tutorial events
        /// always come from the encounter database.
        /// </summary>
        public static Encounter Create(Entity entity, EncounterInfo info, Planeswalker selectedPlaneswalker, Deck selectedDeck, GameEvent gameEvent = null, ServiceResponseEventMatch match = null)
        {
            var encounterData = entity.GetComponent<EncounterData>();

            // Null lists are replaced with empty ones so the loop below runs zero times instead of
            // failing.
            if (encounterData.ObjectivesRef == null)
            {
                encounterData.ObjectivesRef = new List<string>();
            }
            if (info.Objectives == null)
            {
            	info.Objectives = new List<ObjectiveInfo>();
            }
            
            var mEnvDb = ApplicationContextProxy.StaticDatabaseLocator.Get<IEnvironmentDatabase>();
            var mEncDb = ApplicationContextProxy.StaticDatabaseLocator.Get<IEncounterDatabase>();

            var objectiveRefs = encounterData.ObjectivesRef;
            // Filled in step with objectiveRefs, so objectivesInfo[i] always belongs to
            // objectiveRefs[i].
            var objectivesInfo = new List<ObjectiveInfo>(objectiveRefs.Count);
            var objectives = new List<EncounterObjective>();
            for (int i = 0; i < objectiveRefs.Count; i++)
            {
                // Get ObjectiveInfo
                objectivesInfo.Add(info.Objectives.Find(x => x.Id == objectiveRefs[i]));
                if (objectivesInfo[i] == null)
                {
                    objectivesInfo[i]          = new ObjectiveInfo();
                    objectivesInfo[i].Id       = objectiveRefs[i];
                    // An objective without saved progress starts unlocked.
                    objectivesInfo[i].Unlocked = true;
                }
                
                // Retrieve objective data
                ObjectiveData data;
                if (gameEvent == null)
                {
                    data = mEncDb.GetEncounterObjective(objectiveRefs[i]);
                }
                else
                {
                    var mGameEventDb = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameEventDatabase>();
                    data = mGameEventDb.GetGameEventObjective(objectiveRefs[i]);
                }

            	objectives.Add(EncounterObjective.Create(data, objectivesInfo[i]));
            }

            info.Objectives = objectivesInfo;
            
            EnvironmentData environmentData = null;
            // Without an environment reference, environmentData stays null, and the Environment
            // property returns that null.
            if (!string.IsNullOrEmpty(encounterData.Environment))
            {
                var environmentEntity = mEnvDb.GetEnvironment(encounterData.Environment);
                environmentData = environmentEntity.GetComponent<EnvironmentData>();
            }

            var specialRulesRef = encounterData.SpecialRulesRef;
            var specialRules = new List<EncounterSpecialRule>();
            if (specialRulesRef != null)
            {
                for (int i = 0; i < specialRulesRef.Count; i++)
                {
                    var dataSpecialRule = mEncDb.GetEncounterSpecialRule(specialRulesRef[i]);
                    // An unknown special rule reference is logged and skipped rather than aborting
                    // creation.
                    if (dataSpecialRule == null)
                    {
                        Debug.LogError("[Encounter] Unable to find SpecialRule for given ref '"+specialRulesRef[i]+"'");
                        continue;
                    }

                    specialRules.Add(EncounterSpecialRule.Create(dataSpecialRule));
                }
            }

            var tutorialEventsRef = encounterData.TutorialEventsRef;
            var tutorialEvents = new List<EncounterTutorialEvent>();
            for (int i = 0; i < tutorialEventsRef.Count; i++)
            {
                var dataTutorialEvent = mEncDb.GetEncounterTutorialEvent(tutorialEventsRef[i]);
                tutorialEvents.Add(EncounterTutorialEvent.Create(dataTutorialEvent));
            }

            // in the case of a match-making encounter, there is no planeswalker selection available... so use the static one
            if(selectedPlaneswalker == null)
            {
                // Without a player selection, a StaticPlaneswalker special rule supplies the
                // player's planeswalker. The call passes false where the constructor passes true
                // for the opponent. Without such a rule the selection stays null.
                var planeSwalkerRule = specialRules.Find(obj => obj.Data.SpecialRuleType == EncounterSpecialRulesType.StaticPlaneswalker);
                if (planeSwalkerRule != null)
                {
                    selectedPlaneswalker = new Planeswalker(ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>().GetPlaneswalker(planeSwalkerRule.Data.Planeswalker.StaticId), planeSwalkerRule.Data.Planeswalker, false);
                }
            }

			// The object initializer sets the selected planeswalker and deck after the constructor
			// has run; the constructor does not touch them.
			return new Encounter(entity, encounterData, info, objectives, environmentData, specialRules, tutorialEvents, gameEvent, match) { _selectedPlaneswalker = selectedPlaneswalker, _selectedDeck = selectedDeck };
        }
    }
}
