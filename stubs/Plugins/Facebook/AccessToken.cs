// Stand-in for the Facebook SDK's AccessToken: no login succeeds here, so there is never a current token.
using System;

namespace Facebook.Unity
{
	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; private set; }

		public string TokenString { get; private set; }
		public DateTime ExpirationTime { get; private set; }
		public string UserId { get; private set; }
	}
}
