// Replacement for the Helpshift SDK's HelpshiftUser and its builder.
namespace Helpshift
{
	public class HelpshiftUser
	{
		public readonly string identifier;
		public readonly string email;
		public readonly string name;
		public readonly string authToken;

		private HelpshiftUser(Builder builder)
		{
			identifier = builder.identifier;
			email = builder.email;
			name = builder.name;
			authToken = builder.authToken;
		}

		public class Builder
		{
			internal readonly string identifier;
			internal readonly string email;
			internal string name;
			internal string authToken;

			public Builder(string identifier, string email)
			{
				this.identifier = identifier;
				this.email = email;
			}

			public Builder setName(string name)
			{
				this.name = name;
				return this;
			}

			public Builder setAuthToken(string authToken)
			{
				this.authToken = authToken;
				return this;
			}

			public HelpshiftUser build()
			{
				return new HelpshiftUser(this);
			}
		}
	}
}
