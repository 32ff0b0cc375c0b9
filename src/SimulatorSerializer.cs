#if UNITY_EDITOR
using UnityEditor;
#endif

using Lorrorio.Unity.Serialization;
using Thrift.Protocol;
using PRIDEREN.Data;

public static class SimulatorSerializer
{
	private static int _battleCount = 5;


	public static int BattleCount
	{
		get
		{
			return _battleCount;
		}

		set
		{
			_battleCount = value;
		}
	}

	public static void LoadFromEditor() {
		SimulatorPlayerDefinitionDB simulatorPlayerDefinitions = ThriftHelper.DeserializeFromJSONFile<SimulatorPlayerDefinitionDB>(PRIDEREN.ResourcePaths.Simulator);
		_leftPlayer = simulatorPlayerDefinitions.LeftPlayer;
		_rightPlayer = simulatorPlayerDefinitions.RightPlayer;
		_battleCount = simulatorPlayerDefinitions.BattleCount;
	}

	public static void LoadFromRuntime()
	{
		SimulatorPlayerDefinitionDB simulatorPlayerDefinitions = ThriftHelper.DeserializeFromJSONFile<SimulatorPlayerDefinitionDB>(PRIDEREN.ResourcePaths.Simulator);
		_leftPlayer = simulatorPlayerDefinitions.LeftPlayer;
		_rightPlayer = simulatorPlayerDefinitions.RightPlayer;
		_battleCount = simulatorPlayerDefinitions.BattleCount;
	}

	public static void Save(SimulatorPlayerDefinition leftPlayer, SimulatorPlayerDefinition rightPlayer) 
	{
		SimulatorPlayerDefinitionDB db = new SimulatorPlayerDefinitionDB();
		db.LeftPlayer = leftPlayer;
		db.RightPlayer = rightPlayer;
		db.BattleCount = _battleCount;
		ThriftHelper.SaveTo<TJSONProtocol>(PRIDEREN.ResourcePaths.Simulator, db);
	}

	private static SimulatorPlayerDefinition _rightPlayer;
	private static SimulatorPlayerDefinition _leftPlayer;

	public static SimulatorPlayerDefinition LeftPlayer
	{
		get
		{
			return _leftPlayer;
		}
	}

	public static SimulatorPlayerDefinition RightPlayer
	{
		get
		{
			return _rightPlayer;
		}
	}
}
