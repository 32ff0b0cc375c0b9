/*
 * Base context exposing a root GameObject. When marked cachable, it registers itself with the
 * inherited repository on enable and unregisters on disable.
 */
using UnityEngine;
using Lorrorio.Unity.PresentationManager;

public class ContextBase : PresentationStateContext
{
	#region Private fields
	[PresentationStateContextField(1), SerializeField] private GameObject _root;
	[SerializeField] private bool _isCachable = false;
	#endregion

	#region Public Properties
	public GameObject Root 				{ get { return _root; } }
	#endregion

	#region Pubilc Methods
	public virtual void OnEnable()
	{
		// The lookup is keyed by full type name, so only one instance per concrete type is
		// registered at a time.
		if(_isCachable && !_repo.HasContext(this.GetType().FullName))
		{
			_repo.Register(this);
		}
	}

	public virtual void OnDisable()
	{
		if(_isCachable && _repo.HasContext(this.GetType().FullName))
		{
			_repo.Unregister(this);
		}
	}
	#endregion
}
