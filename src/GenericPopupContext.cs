/*
 * Holds a serialized layouts Transform, tagged as presentation context field 0, and exposes it
 * read-only.
 */
using UnityEngine;

using Lorrorio.Unity.PresentationManager;

public class GenericPopupContext : ContextBase
{
	[SerializeField] [PresentationStateContextField(0)] 
	Transform _layouts;

	/// <summary>
	/// Gets the layouts.
	/// </summary>
	public Transform Layouts
	{
		get
		{
			return _layouts;
		}
	}
}
