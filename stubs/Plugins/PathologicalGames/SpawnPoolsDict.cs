// Replacement for Path-o-logical Games' SpawnPoolsDict: the pools registered by their pool names.
using System.Collections.Generic;

namespace PathologicalGames
{
	public class SpawnPoolsDict : Dictionary<string, SpawnPool>
	{
	}
}
