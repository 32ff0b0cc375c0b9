namespace PRIDEREN.Service
{
	/// <summary>
	/// A switch that a local try of the service takes.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
	public class LocalTestParamBoolAttribute : System.Attribute
	{
		public LocalTestParamBoolAttribute(string name, string description)
		{
			Name = name;
			Description = description;
		}

		public string Name { get; private set; }

		public string Description { get; private set; }
	}
}
