// Replacement for Path-o-logical Games' PoolManager: the pools by name, each SpawnPool registering itself.
namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}
}
