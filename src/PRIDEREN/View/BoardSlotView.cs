using UnityEngine;

namespace PRIDEREN.View
{
	/// <summary>
	/// The backdrop of one board cell, laid out by the BoardView under the gems.
	/// </summary>
	public class BoardSlotView : MonoBehaviour
	{
	}
}
