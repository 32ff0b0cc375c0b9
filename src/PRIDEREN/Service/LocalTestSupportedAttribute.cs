namespace PRIDEREN.Service
{
	/// <summary>
	/// Marks a service whose calls can be tried locally, without the server.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Class)]
	public class LocalTestSupportedAttribute : System.Attribute
	{
	}
}
