/*
 * Loads bot parameter entities from a serialized DB and indexes them by Id.
 * GetGameBotParameterByPlayerLevel scans them for the level range that contains a player level.
 */
using UnityEngine;
using System.Collections.Generic;
using PRIDEREN.Service;
using PRIDEREN.Data;

namespace PRIDEREN.Data
{
	public class BotParameterDatabase : MonoBehaviour, IBotParameterDatabase
	{
		readonly Dictionary<string, Entity> _entity = new Dictionary<string, Entity>();

		public bool Initialized { get; private set; }

		public IEnumerator<IServiceRequestStatus> Initialize()
		{
			DB db = Export.SerializationFrontEnd.Accept<DB>(ResourcePaths.BotParameters);
			db.Init();
			for (int i = 0; i < db.Entities.Count; i++)
			{
				_entity.Add(db.Entities[i].Id, db.Entities[i]);
			}
			Initialized = true;
			yield return ServiceRequestStatus.Success;
		}

		public List<Entity> GetGameBotParameters()
		{
			return new List<Entity>(_entity.Values);
		}

		public BotParameterData GetGameBotParameterByPlayerLevel(int playerLevel)
		{
			List<Entity> list = new List<Entity>(_entity.Values);
			foreach(Entity entity in list)
			{
				BotParameterData botParameterData = entity.GetComponent<BotParameterData>();
				// The minimum is inclusive and the maximum exclusive. For example, Min 1 and Max
				// 10 match levels 1 to 9, and level 10 needs another entry. The first match in
				// dictionary order is returned.
				if(playerLevel >= botParameterData.PlayerMinLevel && playerLevel < botParameterData.PlayerMaxLevel)
				{
					return botParameterData;
				}
			}
			// When no range matches, the last entity's parameters are used. An empty DB throws
			// here.
			return list[list.Count - 1].GetComponent<BotParameterData>();
		}

		public void Reset()
		{
		}
	}
}
