namespace PRIDEREN.Service
{
	/// <summary>
	/// A text value that a local try of the service takes.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
	public class LocalTestParamStringAttribute : System.Attribute
	{
		public LocalTestParamStringAttribute(string name, string description)
		{
			Name = name;
			Description = description;
		}

		public string Name { get; private set; }

		public string Description { get; private set; }
	}
}
