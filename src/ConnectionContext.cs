/*
 * Presentation-state context holding a root GameObject and a connection view, tagged as context
 * fields 0 and 1.
 */
using UnityEngine;
using Lorrorio.Unity.PresentationManager;

public class ConnectionContext : PresentationStateContext
{
	#region Private fields
	[PresentationStateContextField(0), SerializeField] private GameObject _root;
	
	[PresentationStateContextField(1), SerializeField] private UGUIConnectionView _connectionView;
	#endregion
}
