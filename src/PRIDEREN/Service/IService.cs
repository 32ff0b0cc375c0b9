namespace PRIDEREN.Service
{
	/// <summary>
	/// A service component that ServiceLocator finds beside it on the ApplicationContext.
	/// </summary>
	public interface IService
	{
	}
}
