/*
 * Destroys its own GameObject on any Update after Start when its transform has no children left.
 */
using UnityEngine;

namespace PRIDEREN.View
{
	public class UGUISelfDestroyNoChildren : MonoBehaviour 
	{
		/// <summary>
		/// Set in Start, so the child check never runs before the first frame.
		/// </summary>
		private bool _initialized;

		void Start () 
		{
			_initialized = true;
		}
		
		void Update () 
		{
			if(!_initialized)
			{
				return;
			}

			if(transform.childCount == 0)
			{
				Destroy(gameObject);
			}
		}
	}
}
