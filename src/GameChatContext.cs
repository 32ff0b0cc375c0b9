/*
 * Presentation-state context exposing its root GameObject; on Awake, marks that root to persist
 * across scene loads.
 */
using UnityEngine;
using Lorrorio.Unity.PresentationManager;

public class GameChatContext : PresentationStateContext
{
	#region Private fields

	[SerializeField, PresentationStateContextField(0)] private GameObject _root;
	#endregion

	#region Properties
	public GameObject Root 				{ get { return _root; } }
	#endregion
	
	#region Event methods
	public override void Awake()
	{
		DontDestroyOnLoad(_root);
	}
	#endregion
}
