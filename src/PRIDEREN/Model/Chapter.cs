/*
 * Wraps an Entity as a chapter, reading its ChapterData and FightingPointsData components and
 * keeping a ChapterInfo of progress. That progress starts at zero wins and zero points used until
 * SetProgression replaces it. Fight points are worked out from the maximum, the points used and a
 * refill count, which callers set along with the refill timestamp.
 */
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Service;
using PRIDEREN.View;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PRIDEREN.Model
{
    public class Chapter
    {
		private Entity _entity;

		private ChapterData _data;
		private FightingPointsData _pointData;
		
		private ChapterInfo _info;

		// tick registered to the moment where a point was refilled
		private long _lastRefillTimestamp;

		private int _refilled;

		public Chapter(Entity entity)
		{
			_entity = entity;
			_data = _entity.GetComponent<ChapterData>();
			_pointData = entity.GetComponent<FightingPointsData>();
			_info = new ChapterInfo();
			_info.NbGamesWon = 0;
			_info.PointsUsed = 0;
		}

		public string Id { get { return _entity.Id; } }

		public string Name { get { return _data.Name; } }

		public List<string> Nodes { get { return _data.Nodes; } }

		public string Background { get { return _data.Background; } }

		public bool HasPoints {get { return _pointData != null && _pointData.MaxFightingPoints > 0; }}
		public int PointMax {get { return _pointData.MaxFightingPoints; }}
		public int StartingPoint {get { return _pointData.StartingFightingPoints; }}

        /// <summary>
        /// Example: a maximum of 5, with 3 points used and 1 refilled, gives 5 - 3 + 1 = 3 fights
        /// left.
        /// </summary>
        public int FightLeft { get { return _info != null ? _pointData.MaxFightingPoints - _info.PointsUsed + _refilled : 0; }}

		public long LastRefillTimestamp {
			get { return _lastRefillTimestamp; }
			set { _lastRefillTimestamp = value; }
		}

        public int PointUsed { get { return _info.PointsUsed; } }

		public int Refilled {
			get { return _refilled; }
			set { _refilled = value; }
		}

		public int RefillTime { get { return _pointData.RefillTime; } }
		/// <summary>
		/// Wraps around the node list: with 3 nodes and 7 games won, 7 % 3 gives index 1.
		/// </summary>
		public int CurrentIndex { get { return _info != null ? _info.NbGamesWon % _data.Nodes.Count : 0; } }

		/// <summary>
		/// Replaces the progress object and takes its refill timestamp; Refilled keeps its current
		/// value.
		/// </summary>
		public void SetProgression(ChapterInfo info)
		{
			_info = info;
			_lastRefillTimestamp = info.LastRefillTimestamp;
		}

    }
}
