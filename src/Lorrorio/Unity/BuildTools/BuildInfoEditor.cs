/*
 * Declares an empty BuildInfoEditor class that holds no state or logic.
 */
using UnityEngine;

namespace Lorrorio.Unity.BuildTools
{
	public class BuildInfoEditor
	{
	
	}
}
