using UnityEngine;

namespace PRIDEREN.View
{
	/// <summary>
	/// The selection mark put over a creature of the battlefield.
	/// </summary>
	public class UGUICreatureSelectionView : MonoBehaviour
	{
	}
}
