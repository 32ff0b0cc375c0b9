/*
 * Wraps an Entity as a fighting node, exposing its FightingNodeData and ElligibilityData
 * components. It also holds state that callers set: the assigned planeswalker and deck, fights
 * used, refills and the refill timestamp.
 */
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Service;
using PRIDEREN.View;
using UnityEngine;

namespace PRIDEREN.Model
{
    public class FightingNode
    {
		private Entity _entity;

		private FightingNodeData _data;
		private ElligibilityData _eligibility;

		private Planeswalker _assignedPlaneswalker;
		private Deck _assignedDeck;

		// tick registered to the moment where a point was refilled
		private long _lastRefillTimestamp;

		/// <summary>
		/// Fights consumed; together with _refilled it offsets the data's maximum in FightLeft.
		/// </summary>
		private int _fightUsed;

		private int _refilled;

		public FightingNode(Entity entity)
		{
			_entity = entity;
			_data = entity.GetComponent<FightingNodeData>();
			_eligibility = _entity.GetComponent<ElligibilityData>();
		}

		public Entity Entity { get { return _entity; } }

		public Planeswalker AssignedPlaneswalker {
			get { return _assignedPlaneswalker; }
			set { _assignedPlaneswalker = value; }
		}

		public Deck AssignedDeck {
			get { return _assignedDeck; }
			set { _assignedDeck = value; }
		}

		public long LastRefillTimestamp {
			get { return _lastRefillTimestamp; }
			set { _lastRefillTimestamp = value; }
		}

		public int Refilled {
			get { return _refilled; }
			set { _refilled = value; }
		}

		public int NodeRefillTime { get { return _data.RefillTime; }} 
		public bool NeverShowTimer { get { return _data.NeverShowTimer; } }
		public string Id { get { return _entity.Id; } }
		public int FightMax { get { return _data.MaxFightingPoints; } }
		/// <summary>
		/// Example: a maximum of 3, with 2 fights used and 1 refill, gives 3 - 2 + 1 = 2 fights
		/// left; nothing here caps the result at the maximum.
		/// </summary>
		public int FightLeft { get { return _data.MaxFightingPoints - _fightUsed + _refilled; } }
		public ElligibilityData Eligibility { get { return this._eligibility; } }
		public int FightUsed { get { return this._fightUsed; } set { _fightUsed = value; } }

		public bool AllowChangePlaneswalker { get { return this._data.AllowChangePlaneswalker; } }
	}
}
