/*
 * Wraps one event entity from the static database together with its server record and, once
 * supplied, the player's progress record. The constructor builds objectives, encounters, fighting
 * nodes and chapters from static data alone, with blank user info. SetProgression then merges the
 * user record into those same objects, while SetUserEvent only swaps the record. Most properties
 * read straight through to the entity components, the server record or the user record, and
 * several user-side getters fall back to 0 or false while no record is set. Tier, bracket and
 * objective lookups all filter the one objective list by condition type, and team scores come from
 * a leaderboard response stored by SetScores.
 */
using System.Collections.Generic;
using PRIDEREN.Data;
using PRIDEREN.Service;
using Lorrorio.Localization;
using System.Linq;
using UnityEngine;

namespace PRIDEREN.Model
{
    /// <summary>
    /// Represent a predefined event for the player
    /// Event represent a collection of objectives and encounters
    /// </summary>
    public class GameEvent
    {
        /// <summary>
        /// Tag string that IsQuickBattle looks for in the entity's tag collection, compared as an
        /// exact match.
        /// </summary>
        private const string QuickBattleTag = "QuickBattle";

        /// <summary>
        /// The entity components are read once in the constructor. The lists are also created there
        /// and later changed in place by SetProgression rather than replaced, so references handed
        /// out by the list properties stay current.
        /// </summary>
        private readonly GameEventData _data;
        private readonly ServerEvent _serverEvent;
        private readonly Entity _entity;
        /// <summary>
        /// Null when the entity has no eligibility component; CheckForLegacy treats that case as
        /// legacy.
        /// </summary>
        private readonly ElligibilityData _elligibility;
        /// <summary>
        /// Starts with one entry per node that carries an EncounterData component, and
        /// SetProgression appends an entry for any such node whose id has no match in the list.
        /// </summary>
        private readonly List<Encounter> _encounters;
        private readonly List<EncounterObjective> _objectives;
        private readonly List<FightingNode> _fightingNodes;
        private readonly List<Chapter> _chapters;

        /// <summary>
        /// Null until SetProgression or SetUserEvent is called. Getters that guard against null
        /// return 0 or false until then, while the unguarded ones and the setters need a record to
        /// be set first.
        /// </summary>
        private UserGameEventInfo _userEvent;

        /// <summary>
        /// Set by SetScores. GetTeamCount, GetTeamScore and GetWinningTeam read it and treat null
        /// as having no teams.
        /// </summary>
        private ServiceResponseLeaderboardTeams m_pLeaderboardTeamsInfo;

        /// <summary>
        /// Cleared whenever RankBeforeEncounter is assigned and set by SetAlreadyShownBracketUp, so
        /// the flag lasts only until the next rank snapshot.
        /// </summary>
        private bool m_bAlreadyShownBracketUp = false;
        /// <summary>
        /// Stays -1 until RankBeforeEncounter is assigned.
        /// </summary>
        private int _rankBeforeEncounter = -1;

        /// <summary>
        /// Guild figures are copied from the user record in SetProgression. _totalGuildScore first
        /// takes the server's reached score in the constructor, and the user record's total then
        /// overwrites it.
        /// </summary>
        private int _guildScore;
        private int _guildRank;
        private int _totalGuildScore;

        /// <summary>
        /// Create a new event from static and server data 
        /// </summary>
        public GameEvent(Entity entity, ServerEvent serverEvent)
        {
            _entity = entity;
            // GetComponent results are stored without checks, and the loops below dereference
            // _data, so the entity must carry a GameEventData component.
            _data = entity.GetComponent<GameEventData>();
            _elligibility = entity.GetComponent<ElligibilityData>();
            _serverEvent = serverEvent;
            _totalGuildScore = serverEvent.GuildScoreReached;
            _fightingNodes = new List<FightingNode>();
            _chapters = new List<Chapter>();

            // Runs before the objective and encounter loops because it only needs _elligibility
            // and the card set database, which are already available here.
            IsLegacy = CheckForLegacy();

            var database = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameEventDatabase>();
            _objectives = new List<EncounterObjective>();

            // Each objective reference gets a placeholder server record with the same id, marked
            // unlocked, so objectives are usable before any user progress arrives; SetProgression
            // later replaces their state.
            for (int i = 0; i < _data.ObjectiveRefs.Count; ++i)
            {
                var serverObj = new ObjectiveInfo();
                serverObj.Id = _data.ObjectiveRefs[i];
                serverObj.Unlocked = true;

                var objectiveId = _data.ObjectiveRefs[i];
                var staticObj = database.GetGameEventObjective(objectiveId);

                _objectives.Add(EncounterObjective.Create(staticObj, serverObj));
            }

            _encounters = new List<Encounter>();
            // A single node entity yields both an encounter and a fighting node if it carries both
            // components, and a node with neither component is skipped.
            var encounterNodes = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameEventDatabase>().GetGameEventNodes(_data.Nodes);

            for (int i = 0; i < encounterNodes.Count; ++i)
            {
                var ql = encounterNodes[i].GetComponent<EncounterData>();
                if (ql != null)
                {
                    var mpqUserInfo = new EncounterInfo();
                    // Encounters are created with an empty EncounterInfo and no deck or selection;
                    // SetProgression fills these in later.
                    var encounter = Encounter.Create(encounterNodes[i], mpqUserInfo, null, null, this, null);
                    _encounters.Add(encounter);
                }

                var fightingNode = encounterNodes[i].GetComponent<FightingNodeData>();
                if (fightingNode != null)
                {
                    var node = new FightingNode(encounterNodes[i]);
                    _fightingNodes.Add(node);
                }
            }

            // A null chapter list gives an empty chapter set instead of a database query.
            var allChapters = _data.ChapterList == null ? new List<Entity>() : ApplicationContextProxy.StaticDatabaseLocator.Get<IGameEventDatabase>().GetGameEventChapters(_data.ChapterList);

            for (int i = 0; i < allChapters.Count; ++i)
            {
                _chapters.Add(new Chapter(allChapters[i]));
            }
        }

        /// <summary>
        /// Event's encounters
        /// </summary>
		public List<Encounter> Encounters
        {
            get { return _encounters; }
        }

        /// <summary>
        /// Component from the web service
        /// </summary>
        public ServerEvent ServerEvent
        {
            get { return _serverEvent; }
        }

        /// <summary>
        /// Static data about the event
        /// Usually used for commonality
        /// </summary>
        public GameEventData Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Get the total number of player who joined this event
        /// </summary>
        public int TotalPlayer
        {
            get { return _serverEvent.NbUsers; }
        }

        /// <summary>
        /// Percent of the guild goal still missing, rounded up. The server's reached score is used
        /// when a server record exists, otherwise TotalGuildScore. With a goal of 1000 and 333
        /// reached, (1 - 0.333) * 100 = 66.7, which rounds up to 67. A goal of 0 or less counts as
        /// nothing reached and gives 100, and a reached score above the goal gives a negative
        /// result.
        /// </summary>
        public int ScorePercentRemaining
        {
            get
            {
                float scorePercentReached = 0;
                if (ServerEvent != null)
                {
                    scorePercentReached = this.MaxGuildPoint > 0
                        ? (float)ServerEvent.GuildScoreReached/(float)this.MaxGuildPoint
                        : 0f;
                }
                else
                {
                    scorePercentReached = this.MaxGuildPoint > 0
                        ? (float)TotalGuildScore/(float)this.MaxGuildPoint
                        : 0f;
                }
                return Mathf.CeilToInt((1 - scorePercentReached) * 100);
            }
        }

        public int TotalGuildScore
        {
            get { return _totalGuildScore; }
        }

        /// <summary>
        /// The guild score goal. IsFinished and ScorePercentRemaining treat a value of 0 or less as
        /// having no goal.
        /// </summary>
        public int MaxGuildPoint
        {
            get { return _serverEvent.GuildScoreEnd; }
        }

        public bool ProgressionClaimed{ get; set; }

        public float ScoreGain { get; set; }

        /// <summary>
        /// Assigning a new rank snapshot also resets the bracket-up flag, so the next rank change
        /// can be shown again.
        /// </summary>
        public int RankBeforeEncounter
        {
            get { return this._rankBeforeEncounter; }
            set
            {
                this._rankBeforeEncounter = value;
                this.m_bAlreadyShownBracketUp = false;
            }
        }

        public GameEventType EventType
        {
            get { return _data.Type; }
        }

        public GameEventSubType EventSubType
        {
            get { return _data.SubType; }
        }

        public bool ShowInActivityLog
        {
            get { return _serverEvent.ShowInActivityHUB; }
        }

        public int PriorityInActivityLog
        {
            get { return _serverEvent.ActivityHUBPriority; }
        }

        public string Rules
        {
            // The localized rules text is used as a format string, with the localized event name
            // passed as argument {0}.
            get { return string.Format(Localization.GetString(_data.Display.Rules), Localization.GetString(Name)); }
        }

        // starting date as unix timestamp ( milliseconds)
        public long StartDate
        {
            get { return _serverEvent.StartDate; }
        }

        // ending date as unix timestamp ( milliseconds)
        public long EndDate
        {
            get { return _serverEvent.EndDate; }
        }

        /// <summary>
        /// A zero opt-in date from the server means joining opens at the start date.
        /// </summary>
        public long OptInDate
        {
            get { return _serverEvent.OptInDate == 0 ? _serverEvent.StartDate : _serverEvent.OptInDate; }
        }

        public string Background
        {
            get { return _data.Display.Background; }
        }

        public string BackgroundSmall
        {
            get { return _data.Display.BackgroundSmall; }
        }

        /// <summary>
        /// Number of people that joined the same network room
        /// </summary>
        public int NumberOfPLayerInRoom
        {
            // Reads the user record without a null check, so SetProgression or SetUserEvent must
            // have been called first.
            get { return _userEvent.NumberOfPlayerInRoom; }
        }

        public int Rank
        {
            get { return _userEvent != null ? _userEvent.Rank : 0; }
            // The setter writes into the user record, so a record must be set before assigning.
            set { _userEvent.Rank = value; }
        }

        public int GuildRank
        {
            get { return this._guildRank; }
            set { this._guildRank = value; }
        }

        public int GuildScore
        {
            get { return this._guildScore; }
            set { this._guildScore = value; }
        }

        public bool IsRoomExpired
        {
            get { return _userEvent != null ? _userEvent.IsRoomExpired : false; }
        }

        public int Win
        {
            get { return _userEvent != null ? _userEvent.Wins : 0; }
        }

        public int Loss
        {
            get { return _userEvent != null ? _userEvent.Loss : 0; }
        }

        /// <summary>
        /// Score determine the rank
        /// </summary>
        public int Score
        {
            get { return _userEvent != null ? _userEvent.Score : 0; }
            // Like Rank, the setter writes into the user record and needs one to be set.
            set { _userEvent.Score = value; }
        }

        public int WinStreak
        {
            get { return _userEvent != null ? _userEvent.WinStreak : 0; }
        }

        public List<EncounterObjective> CompletedObjectives
        {
            // Builds a new list on each call, so changing the returned list does not affect the
            // event's objectives.
            get { return _objectives.FindAll(obj => obj.Completed); }
        }

        /// <summary>
        /// Event name 
        /// </summary>
        public string Name
        {
            get { return _entity.Name; }
        }

        public string MixpanelTracker
        {
            get { return _entity.MixpanelTracker; }
        }

        /// <summary>
        /// Unique server ID
        /// </summary>
        public string Id
        {
            // Server id as a string; RawId returns the same value as an integer.
            get { return _serverEvent.Id.ToString(); }
        }

        /// <summary>
        /// Static string ID
        /// </summary>
        public string EntityStaticId
        {
            get { return _entity.Id; }
        }

        /// <summary>
        /// Return the server unique ID
        /// </summary>
        public int RawId
        {
            get { return _serverEvent.Id; }
        }

        public bool AutoJoin
        {
            get { return _data.AutoJoin; }
        }

        public bool AllowRestartBattle
        {
            get { return _data.AllowRestartBattle; }
        }

        public bool IsRewardClaimed
        {
            get { return _userEvent != null && _userEvent.IsRewardClaimed; }
            // The getter returns false without a user record, but the setter needs one.
            set { _userEvent.IsRewardClaimed = value; }
        }

        public int GetTeam()
        {
            // Team number from the user record, or 0 when no record is set.
            return _userEvent != null ? _userEvent.Team : 0;
        }

        public List<EncounterObjective> Objectives
        {
            get { return _objectives; }
        }

        public GameEventDisplayData DisplayData
        {
            get { return _data.Display; }
        }

        public List<Chapter> Chapters
        {
            get { return _chapters; }
        }

        /// <summary>
        /// What it takes to join this event 
        /// </summary>
        public ElligibilityData Elligibility
        {
            get { return _elligibility; }
        }

        public string RewardShowcaseSubtitle
        {
            get { return _data.ShowcaseSubtitle; }
        }

        public List<ShowcaseElementData> RewardShowcase
        {
            get { return _data.Showcase; }
        }

        public string RewardShowcaseURL
        {
            get { return _data.ShowcaseMoreInfoURL; }
        }

        public string NotificationPhase1
        {
            get { return _data.NotificationPhase1; }
        }

        public string NotificationPhase2
        {
            get { return _data.NotificationPhase2; }
        }

        public bool PayToJoin
        {
            get { return _serverEvent.PayToJoin; }
        }

        public int Cost
        {
            get { return _serverEvent.Cost; }
        }

        public string CostCurrency
        {
            get { return _serverEvent.Currency; }
        }

        public bool AllowReusePlaneswalker
        {
            get { return _data.AllowReusePlaneswalker; }
        }

        public long ExtraDate1
        {
            get { return _serverEvent.ExtraDate1; }
        }

        public long ExtraDate2
        {
            get { return _serverEvent.ExtraDate2; }
        }

        public int UpdateInterval
        {
            get { return _serverEvent.UpdateInterval; }
        }

        public List<SegmentData> VisibleSegments
        {
            get { return _serverEvent.VisibleSegments; }
        }

        public bool IsLegacy { get; private set; }

        public LeaderboardData LeaderboardData
        {
            get
            {
                // Picks the leaderboard entry at the user's reward index. A null leaderboard list
                // or an index outside the list logs an error and returns null. A user record is
                // required because the index comes from it.
                if (_data.Leaderboard != null && _userEvent.EventRewardIndex >= 0 && _userEvent.EventRewardIndex < _data.Leaderboard.Count)
                {
                    return _data.Leaderboard[_userEvent.EventRewardIndex];
                }

                Debug.LogError("Unknown index : " + _userEvent.EventRewardIndex+ " in event : "+_serverEvent.Id);
                return null;
            }
        }

        public LeaderboardData GetNextLeaderboard
        {
            get
            {
                if (_userEvent.EventRewardIndex >= 0 && _userEvent.EventRewardIndex < _data.Leaderboard.Count)
                {
                    // Returns the entry after the user's reward index and wraps back to the first
                    // one: with three entries and index 2, (2 + 1) % 3 = 0. An out-of-range index
                    // logs an error and returns null.
                    return _data.Leaderboard[(_userEvent.EventRewardIndex + 1) % _data.Leaderboard.Count];
                }

                Debug.LogError("Unknown index : " + _userEvent.EventRewardIndex + " in event : "+_serverEvent.Id);
                return null;
            }
        }

        public List<FightingNode> FightingNodes
        {
            get { return _fightingNodes; } 
        }

        public bool DisallowEventDeck
        {
            get { return _data.DisallowEventDeck; } 
        }

        /// <summary>
        /// Return true if this event is tagged as QuickBattle
        /// </summary>
        public bool IsQuickBattle()
        {
            return _entity.Tags.Contains(QuickBattleTag);
        }

        /// <summary>
        /// Check if the event is currently on going
        /// </summary>
        public bool IsOnGoing()
        {
            // Milliseconds since the Unix epoch by network time, so the value can be compared with
            // the millisecond StartDate. The cast applies to TotalSeconds before the
            // multiplication, so the value is truncated to whole seconds first.
            long now = (long)(NetworkTime.UtcTime() - new System.DateTime(1970, 1, 1)).TotalSeconds * 1000;

            // The current time must be strictly after the start, so a time exactly equal to
            // StartDate counts as not yet going.
            return now > _serverEvent.StartDate && !this.IsFinished();
        }

        /// <summary>
        /// Return if the current event is joinable
        /// </summary>
        public bool IsJoinable()
        {
            // Joining opens after OptInDate, which falls back to StartDate, and closes once
            // IsFinished holds.
            return NetworkTime.UtcTimestamp() > this.OptInDate && !this.IsFinished();
        }

        /// <summary>
        /// Return if the current event has started (as [opened] is confusing with event started 2 weeks ago but restarting player running the app today)
        /// </summary>
        public bool IsStarted()
        {
            return NetworkTime.UtcTimestamp() > this.StartDate;
        }

        public bool HasAlreadyShownBracketUp()
        {
            return this.m_bAlreadyShownBracketUp;
        }

        public void SetAlreadyShownBracketUp()
        {
            this.m_bAlreadyShownBracketUp = true;
        }

        /// <summary>
        /// Check if player has the right to access this event
        /// </summary>
        public bool AreConditionMet()
        {
            // Reads the eligibility component again from the entity; with none, every player
            // qualifies.
            var data = _entity.GetComponent<ElligibilityData>();

            if (data == null)
            {
                return true;
            }
			
		    var allowed = false;
            List<Planeswalker>  planeswalkers = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkers(false, false, false, true);

		    // Access is granted when at least one collection entry is colorless or passes the
		    // event's mana color filter with its operator. The loop continues after a match, but
		    // the result cannot change back to false.
		    for (int pCount = 0; pCount < planeswalkers.Count; pCount++)
		    {
		        ManaData planeswalkerMana = planeswalkers[pCount].Data.Mana;
		        if (ManaUtilities.IsColorless(planeswalkerMana) || ManaUtilities.CheckManaFilter(planeswalkerMana, data.Color.ManaColors, data.Color.Operator))
		        {
		            allowed = true;
		        }
		    }

            // The guild condition is checked only after the color test passes. A value of 1
            // requires the player to be in a guild, and any other value requires the player not to
            // be in one. Without a GuildJoined condition, the color result stands.
            if (allowed && data.Conditions != null)
            {
                var guildCondition = data.Conditions.Find(c => c.ObjectiveType == ObjectiveType.GuildJoined);
                if (guildCondition != null)
                {
                    if (guildCondition.Value.Value == 1)
                    {
                        allowed = ApplicationContextProxy.UserProfile.PlayerGuild != null;
                    }
                    else
                    {
                        allowed = ApplicationContextProxy.UserProfile.PlayerGuild == null;
                    }
                }
            }

		    return allowed;
        }

        public bool IsFinished()
        {
            // Finished once the end time is reached, or once TotalGuildScore meets a positive
            // guild goal. && binds tighter than ||, so the goal test applies only together with
            // the positivity check. With a goal of 500 and a total of 500, the event is finished
            // even before its end date.
            return NetworkTime.UtcTimestamp() >= this.EndDate || this.TotalGuildScore >= this.MaxGuildPoint && this.MaxGuildPoint > 0;
        }


        /// <summary>
        /// Objective represent stuff you have to fulfill to gain experience and unlock encounters
        /// </summary>
		public EncounterObjective GetBracket(int rank)
		{
		    // Takes only the leaderboard-rank objectives for the player's tier, in list order, and
		    // returns the first whose rank condition accepts the given rank, or null when none
		    // does.
		    var objectives = GetCompetitionObjectives(true);

			for (int i = 0; i < objectives.Count; ++i)
			{
				var condition = objectives[i].Conditions.Find(c => c.ObjectiveType == ObjectiveType.LeaderboardRank);
                if (condition != null && condition.Value.Check(rank, null))
				{
                    return objectives[i];
				}
			}

            return null;
		}

        public EncounterObjective GetGuildBracket(int rank)
        {
            // Guild ranks are shifted down by one before the check, with a floor of 0, so rank 1
            // and rank 0 are both checked as 0. Unlike GetBracket, this searches objectives of
            // every tier.
            rank = Mathf.Max(0, rank - 1);

            var objectives = GetGuildCompetitionObjectives();

            for (int i = 0; i < objectives.Count; ++i)
            {
                var condition = objectives[i].Conditions.Find(c => c.ObjectiveType == ObjectiveType.GuildEventLeaderboardRank);
                if (condition != null && condition.Value.Check(rank, null))
                {
                    return objectives[i];
                }
            }

            return null;
        }

        bool CheckForLegacy()
        {
            // An event counts as legacy unless its eligibility filters series or formats and none
            // of the allowed series maps to a legacy-format card set. Having no eligibility
            // component, or neither filter flag set, gives true.
            var cardSetDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardSetDatabase>();
            if (_elligibility != null)
            {
                if (_elligibility.FilterSeries || _elligibility.FilterFormats)
                {
                    var allowedSeries = FilterUtilities.GetAllowedSeries(_elligibility);
                    for (int i = 0; i < allowedSeries.Count; ++i)
                    {
                        var cardSet = cardSetDatabase.GetCardSetBySeries(allowedSeries[i]);
                        if (cardSet.Format == FormatType.Legacy)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            return true;
        }

        public string[] GetDeckAssignNodes(string nodeId)
        {
            // PerNode returns a single node id, redirected to the encounter's AssignDeckNodeId
            // when one is set, so several nodes can share one deck slot. PerEvent returns the ids
            // of all encounters. Any other type throws NotSupportedException.
            switch (_data.DeckAssignType)
            {
                case EventDeckAssignType.PerNode:
                    var encounter = GetEncounter(nodeId);
                    if (encounter != null && !string.IsNullOrEmpty(encounter.AssignDeckNodeId))
                    {
                        nodeId = encounter.AssignDeckNodeId;
                    }
                    // When nodeId matches no encounter, it is returned unchanged.
                    return new[] { nodeId };
                case EventDeckAssignType.PerEvent:
                    return _encounters.Select(e => e.Id).ToArray();
            }

            throw new System.NotSupportedException("Unsupported deck assign type : " + _data.DeckAssignType);
        }

        /// <summary>
        /// Each event can remember the user's progress
        /// </summary>
        public UserGameEventInfo GetProgression()
        {
            return _userEvent;
        }

        /// <summary>
        /// Fetch the static config and combine it with user's progress
        /// </summary>
        public void SetProgression(UserGameEventInfo userEvent)
        {
            // The record is kept by reference, and its guild figures overwrite the earlier values,
            // including the server-based total set in the constructor.
            _userEvent = userEvent;

            _guildRank = userEvent.GuildRank;
            _guildScore = userEvent.GuildScore;
            _totalGuildScore = userEvent.TotalGuildScore;

            // Node entities are fetched again from the database rather than reused from the
            // constructor, so encounters and fighting nodes are matched to them by id.
            var nodes = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameEventDatabase>().GetGameEventNodes(_data.Nodes);

            // update encounters user info 
            for (int i = 0; i < nodes.Count; ++i)
            {
                var encounterData = nodes[i].GetComponent<EncounterData>();
                if (encounterData != null)
                {
                    var encounterInfo = userEvent.Encounters.Find(info => info.Id == nodes[i].Id);

                    // Nodes without a user entry get a blank EncounterInfo, so their encounter is
                    // still reset below.
                    if (encounterInfo == null)
                    {
                        encounterInfo = new EncounterInfo();
                    }

                    // The objective list is rebuilt from the node's static objective references
                    // and keeps only those found in the user record; any list already on the entry
                    // is replaced.
                    encounterInfo.Objectives = new List<ObjectiveInfo>();

                    for (int o = 0; o < encounterData.ObjectivesRef.Count; ++o)
                    {
                        var objective = userEvent.Objectives.Find(obj => obj.Id == encounterData.ObjectivesRef[o]);

                        if (objective != null)
                        {
                            encounterInfo.Objectives.Add(objective);
                        }
                    }

                    var encounter = _encounters.Find(n => n.Id == nodes[i].Id);

                    // The deck is looked up by static id in the player's collection. If it is not
                    // found, a temporary Deck is built from the server deck info on a new entity
                    // with an empty DeckData component.
                    var deck = encounterInfo.Deck != null ? ApplicationContextProxy.UserProfile.Collection.GetDeckByStaticId(encounterInfo.Deck.StaticId) : null;

                    if (deck == null && encounterInfo.Deck != null)
                    {
                        var dbEntity = new Entity(System.Guid.NewGuid());
                        dbEntity.AddComponent<DeckData>();
                        deck = new Deck(dbEntity, encounterInfo.Deck);
                    }

                    var pw = deck != null ? deck.GetPlaneswalker() : null;

                    
                    // An encounter missing from the constructor's list is created and appended
                    // here, and it then also passes through UpdateInfo below.
                    if (encounter == null)
                    {
                        encounter = Encounter.Create(nodes[i], encounterInfo, pw, deck, this, null);
                        _encounters.Add(encounter);
                    }

                    // The selection is overwritten every time, so a node whose entry has no deck
                    // ends with a null deck and a null pw.
                    if (encounter != null)
                    {
                        encounter.UpdateInfo(encounterInfo);
                        encounter.SelectedPlaneswalker = pw;
                        encounter.SelectedDeck = deck;
                    }
                }

                var fightingNode = nodes[i].GetComponent<FightingNodeData>();
                if (fightingNode != null)
                {
                    // Fighting nodes are updated only when the user record has an entry with the
                    // same id; otherwise they keep their earlier state. The node itself comes from
                    // the list built in the constructor.
                    var encounterInfo = userEvent.Encounters.Find(info => info.Id == nodes[i].Id);

                    if (encounterInfo != null)
                    {
                        var node = _fightingNodes.Find(n => n.Id == nodes[i].Id);
                        // The assigned deck is always a new temporary Deck rather than the
                        // collection copy, and the assigned figure is looked up by the id stored
                        // in that deck info.
                        if (encounterInfo.Deck != null)
                        {
                            var dbEntity = new Entity(System.Guid.NewGuid());
                            dbEntity.AddComponent<DeckData>();
                            node.AssignedDeck = new Deck(dbEntity, encounterInfo.Deck);
                            node.AssignedPlaneswalker = ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkerByStaticId(encounterInfo.Deck.PlaneswalkerId, false, null);
                        }
                        node.LastRefillTimestamp = encounterInfo.LastRefillTimestamp;
                        node.FightUsed = encounterInfo.PointsUsed;
                    }
                }
            }

            // update objective status
            for (int i = 0; i < _objectives.Count; ++i)
            {
                // Objectives without a matching user entry keep their earlier state.
                var obj = userEvent.Objectives.Find(o => o.Id == _objectives[i].Id);
                if (obj != null)
                {
                    _objectives[i].SetProgression(obj);
                }
            }

            // Chapter progress is optional in the record, and chapters without a match are left as
            // they were.
            if (userEvent.Chapters != null)
            {
                for (int i = 0; i < _chapters.Count; ++i)
                {
                    var chapInfo = userEvent.Chapters.Find(ch => ch.Id == _chapters[i].Id);
                    if (chapInfo != null)
                    {
                        _chapters[i].SetProgression(chapInfo);
                    }
                }
            }
        }

        public Encounter GetEncounter(string nodeId)
        {
            return _encounters.Find(en => en.Id == nodeId);
        }

        public Encounter GetUnlockingEncounter(string nodeId)
        {
            // Scans every objective of every encounter for an UnlockEncounter reward whose product
            // id equals nodeId. The break leaves only the innermost reward loop, so scanning
            // continues and the last matching encounter in list order is returned, or null if none
            // matches.
            Encounter unlockingEncounter = null;
            foreach (var encounter in _encounters)
            {
                foreach (var objective in encounter.GetObjectives())
                {
                    // The database is fetched for each objective, and a null database or a missing
                    // reward entry skips that objective.
                    var database = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameEventDatabase>();
                    if (database != null)
                    {
                        var rewards = database.GetGameEventReward(objective.RewardRef);
                        if (rewards != null)
                        {
                            foreach (var reward in rewards.Rewards)
                            {
                                if (reward.RewardType == RewardType.UnlockEncounter && reward.ProductId == nodeId)
                                {
                                    unlockingEncounter = encounter;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return unlockingEncounter;
        }

        public FightingNode GetFightingNode(string nodeId)
        {
            return _fightingNodes.Find(fn => fn.Id == nodeId);
        }

        public LeaderboardReward GetRewardAtRank(int rank)
        {
            // Uses the entry chosen by LeaderboardData, so a user record is needed; no entry gives
            // null.
            var leaderboard = LeaderboardData;
            if (leaderboard == null)
            {
                return null;
            }
            // A reward range includes Min and excludes Max, so with ranges 1 to 11 and 11 to 51,
            // rank 11 falls in the second range. No matching range gives null.
            return leaderboard.LeaderboardRewards.Find(lbr => rank >= lbr.Min && rank < lbr.Max);
        }

        public System.TimeSpan GetTimeToNextExpiration()
        {
            // EndDate is converted from milliseconds, and the difference is negative once the end
            // has passed.
            return NetworkTime.UnixTimeStampToDateTimeMilliseconds(EndDate) - NetworkTime.UtcTime();
        }

        public System.DateTime GetDateTimeToNextExpiration()
        {
            // Adds the remaining time back onto the current network time, which yields the end
            // moment as a DateTime.
            return NetworkTime.UtcTime().Add(GetTimeToNextExpiration());
        }

        /// <summary>
        /// Give the opportunity to check if user has chosen a specific deck
        /// </summary>
        public void SetUserEvent(UserGameEventInfo userEvent)
        {
            // Unlike SetProgression, this only swaps the record and leaves encounters, objectives,
            // chapters and guild figures untouched.
            _userEvent = userEvent;
        }

        /// <summary>
        /// Return the current tier for this event
        /// Based on mana color or server provided data
        /// </summary>
        public int GetTierIndex()
        {
            // Without a user record, the tier is the highest color mastery tier over the event's
            // mana colors, starting from -1. Two colors at tiers 1 and 3 give 3, while no colors
            // give -1. Once a record is set, its Tier value is used instead.
            if (_userEvent == null)
            {
                var eventManaColors = ManaUtilities.GetCardManaColors(_data.EventColor);

                int tierIndex = -1;
                //do a loop since the ManaColor could have more than 1 value
                for (int i = 0; i < eventManaColors.Count; i++)
                {
                    int iCurrentTier = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(eventManaColors[i]);
                    if (iCurrentTier > tierIndex)
                    {
                        tierIndex = iCurrentTier;
                    }
                }

                return tierIndex;
            }

            return _userEvent.Tier;
        }

        /// <summary>
        /// Returns the tier
        /// Tier normally are mastery level 
        /// </summary>
        public TierData GetTier()
        {
            var tierIndex = GetTierIndex();
            var tiers = ApplicationContextProxy.StaticDatabaseLocator.Get<ITiersDatabase>().GetCurrentTiers();
            // No tier (index -1) yields null. Otherwise the index must lie inside the current tier list.
            if (tierIndex < 0)
            {
                return null;
            }
            // The list comes from the TiersData component on the current tiers entity.
            return tiers.GetComponent<TiersData>().Tiers[tierIndex];
        }

        public List<EncounterObjective> GetDuelDecksWinObjectives(int? iTeamNumber = null)
        {
            var pObjectiveList = new List<EncounterObjective>();

            // For each objective, only the first EventResult condition that has team result data
            // is examined, and the break stops there whether or not it matched. The objective is
            // kept when that result is a victory for the team iTeamNumber, or a victory for any
            // team when iTeamNumber is null.
            for (int i = 0; i < this._objectives.Count; i++)
            {
                EncounterObjective pObjective = this._objectives[i];
                for (int j = 0; j < pObjective.Conditions.Count; j++)
                {
                    ObjectiveCondition pCondition = pObjective.Conditions[j];
                    if (pCondition.ObjectiveType == ObjectiveType.EventResult &&
                        pCondition.EventTeamResult != null)
                    {
                        EventTeamResultData pResultData = pCondition.EventTeamResult;
                        if (pResultData.EventResultType == EventResultType.Victory &&
                            (iTeamNumber == null || pResultData.Team == iTeamNumber.Value))
                        {
                            pObjectiveList.Add(pObjective);
                        }
                        break;
                    }
                }
            }

            return pObjectiveList;
        }

        public List<EncounterObjective> GetDuelDecksLoseObjectives(int? iTeamNumber = null)
        {
            var pObjectiveList = new List<EncounterObjective>();

            // Same search as GetDuelDecksWinObjectives, but it keeps defeat results instead of
            // victories.
            for (int i = 0; i < this._objectives.Count; i++)
            {
                EncounterObjective pObjective = this._objectives[i];
                for (int j = 0; j < pObjective.Conditions.Count; j++)
                {
                    ObjectiveCondition pCondition = pObjective.Conditions[j];
                    if (pCondition.ObjectiveType == ObjectiveType.EventResult &&
                        pCondition.EventTeamResult != null)
                    {
                        EventTeamResultData pResultData = pCondition.EventTeamResult;
                        if (pResultData.EventResultType == EventResultType.Defeat &&
                            (iTeamNumber == null || pResultData.Team == iTeamNumber.Value))
                        {
                            pObjectiveList.Add(pObjective);
                        }
                        break;
                    }
                }
            }

            return pObjectiveList;
        }

        public List<EncounterObjective> GetProgressionObjectives(bool onlyMyTier = false)
        {
            return GetObjectives(ObjectiveType.EventScore, onlyMyTier);
        }

        public List<EncounterObjective> GetGuildProgressionObjectives(bool onlyMyTier = false)
        {
            return GetObjectives(ObjectiveType.GuildEventScore, onlyMyTier);
        }

        public List<EncounterObjective> GetCompetitionObjectives(bool onlyMyTier = false)
        {
            return GetObjectives(ObjectiveType.LeaderboardRank, onlyMyTier);
        }

        public List<EncounterObjective> GetGuildCompetitionObjectives(bool onlyMyTier = false)
        {
            return GetObjectives(ObjectiveType.GuildEventLeaderboardRank, onlyMyTier);
        }

        public List<EncounterObjective> GetObjectives(ObjectiveType type, bool onlyMyTier = false)
        {
            var objectives = new List<EncounterObjective>();
            // An objective is added once for each matching condition, so one with two conditions
            // of the type appears twice in the result.
            for (int i = 0; i < _objectives.Count; ++i)
            {
                for (int j = 0; j < _objectives[i].Conditions.Count; ++j)
                {
                    if (_objectives[i].Conditions[j].ObjectiveType == type)
                    {
                        objectives.Add(_objectives[i]);
                    }
                }
            }

            // With onlyMyTier, an objective is kept only if it has a Tier condition that accepts
            // the current tier index, so objectives without any Tier condition are dropped.
            if (onlyMyTier)
            {
                for (int i = 0; i < objectives.Count; ++i)
                {
                    var condition = objectives[i].Conditions.Find(c => c.ObjectiveType == ObjectiveType.Tier);
                    if (condition == null || !condition.Value.Check(GetTierIndex(), null))
                    {
                        objectives.RemoveAt(i);
                        // Stepping i back after RemoveAt keeps the element that slid into this
                        // slot from being skipped.
                        i--;
                    }
                }
            }

            return objectives;
        }

        public bool HasPersonnalObjectives(bool onlyMyTier = false)
        {
            // Adds the counts of personal score and leaderboard objectives, and an objective with
            // both condition types is counted in both lists.
            return ((GetProgressionObjectives(onlyMyTier).Count + GetCompetitionObjectives(onlyMyTier).Count) > 0);
        }

        public bool HasGuildObjectives(bool onlyMyTier = false)
        {
            // Guild version of HasPersonnalObjectives, using guild score and guild leaderboard
            // objectives.
            return ((GetGuildProgressionObjectives(onlyMyTier).Count + GetGuildCompetitionObjectives(onlyMyTier).Count) > 0);
        }

        public bool HasTierObjectives()
        {
            // Unlike the onlyMyTier filter, this checks the whole objective list for any Tier
            // condition.
            return this._objectives.Exists(pObjective => pObjective.Conditions.Exists(pCondition => pCondition.ObjectiveType == ObjectiveType.Tier));
        }

        public bool HasScoreObjectives()
        {
            return
                this._objectives.Exists(pObjective =>
                    pObjective.Conditions.Exists(
                        pCondition => pCondition.ObjectiveType == ObjectiveType.EventScore || pCondition.ObjectiveType == ObjectiveType.GuildEventScore));
        }

        public void AssignDeck(Encounter encounter, Deck deck, Planeswalker pw = null)
        {
            // When no pw is passed, the deck's own pw is used.
            pw = pw ?? deck.GetPlaneswalker();
            // PerNode sets only the given encounter, and PerEvent gives every encounter of the
            // event the same deck and pw. Other assign types change nothing.
            switch (this._data.DeckAssignType)
            {
                case EventDeckAssignType.PerNode:
                    encounter.SelectedPlaneswalker = pw;
                    encounter.SelectedDeck = deck;
                    break;
                case EventDeckAssignType.PerEvent:
                    for (int i = 0; i < this._encounters.Count; i++)
                    {
                        this._encounters[i].SelectedPlaneswalker = pw;
                        this._encounters[i].SelectedDeck = deck;
                    }

                    break;
            }
        }

        public void SetScores(ServiceResponseLeaderboardTeams pData)
        {
            // Stores the response by reference, and later team queries read it directly.
            this.m_pLeaderboardTeamsInfo = pData;
        }

        public int GetTeamCount()
        {
            if (this.m_pLeaderboardTeamsInfo != null)
            {
                // Number of team entries in the last stored response, or 0 before SetScores is
                // called.
                return this.m_pLeaderboardTeamsInfo.Teams.Count;
            }
            return 0;
        }

        public float GetTeamScore(int iTeam, bool bNormalized)
        {
            float fTeamScore = 0;
            float fTotalScore = 0;
            // Sums all team scores while picking out the score for iTeam; a team that is not
            // listed keeps 0.
            if (this.m_pLeaderboardTeamsInfo != null)
            {
                foreach (LeaderboardTeamItem pTeam in this.m_pLeaderboardTeamsInfo.Teams)
                {
                    float fScore = (float)pTeam.Score;
                    if (pTeam.Team == iTeam)
                    {
                        fTeamScore = fScore;
                    }
                    fTotalScore += fScore;
                }
            }
            // With no data or a zero total, the result is 0.5 whether or not it is normalized.
            // Otherwise, normalized scores of 30 and 90 give 0.25 for the first team, and the raw
            // score is returned when bNormalized is false.
            if (fTotalScore == 0)
            {
                fTeamScore = 0.5f;
            }
            else if (bNormalized)
            {
                fTeamScore = fTeamScore / fTotalScore;
            }
            return fTeamScore;
        }

        public int GetWinningTeam()
        {
            int iWinningTeam = -1;
            double dHighestScore = 0;
            if (this.m_pLeaderboardTeamsInfo != null)
            {
                foreach (LeaderboardTeamItem pTeam in this.m_pLeaderboardTeamsInfo.Teams)
                {
                    // The strictly-greater comparison keeps the first team on ties and ignores
                    // scores of 0 or less, so having no data or no positive score gives -1.
                    if (pTeam.Score > dHighestScore)
                    {
                        dHighestScore = pTeam.Score;
                        iWinningTeam = pTeam.Team;
                    }
                }
            }
            return iWinningTeam;
        }
    }
}
