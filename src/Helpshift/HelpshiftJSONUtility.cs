/*
 * Converts JSON strings from HSMiniJSON into Helpshift values: a HelpshiftUser built from its
 * identifier, email, name and authToken fields, or an auth failure reason parsed from a code
 * string. Both cast the parsed result to a dictionary, so the input must be a JSON object that has
 * every key read, or the indexer throws.
 */
namespace Helpshift
{
	using System;
	using System.Collections.Generic;

	public static class HelpshiftJSONUtility
	{
		public static HelpshiftUser getHelpshiftUser(String serializedJSONHelpshiftUser)
		{
			Dictionary<String, System.Object> deserializedObject = (Dictionary<String, System.Object>) HSMiniJSON.Json.Deserialize(serializedJSONHelpshiftUser);
			// Convert.ToString gives an empty string for a JSON null, so missing values reach the
			// builder as empty strings rather than null.
			String identifier = Convert.ToString(deserializedObject["identifier"]);
			String email = Convert.ToString(deserializedObject["email"]);
			String authToken = Convert.ToString(deserializedObject["authToken"]);
			String username = Convert.ToString(deserializedObject["name"]);
			
			HelpshiftUser.Builder builder = new HelpshiftUser.Builder(identifier, email);
			builder.setName(username);
			builder.setAuthToken(authToken);
			return builder.build();
		}
		
		public static HelpshiftAuthFailureReason getAuthFailureReason(String serializedJSONAuthFailure)
		{
			Dictionary<String, System.Object> authFailure = (Dictionary<String, System.Object>) HSMiniJSON.Json.Deserialize(serializedJSONAuthFailure);
			String authFailureReasonString = Convert.ToString(authFailure["authFailureReason"]);
			
			// Any code other than "0" keeps INVALID_AUTH_TOKEN, so "1" and an unknown code such as
			// "7" give the same result.
			HelpshiftAuthFailureReason authFailureReason = HelpshiftAuthFailureReason.INVALID_AUTH_TOKEN;
			if ("0".Equals(authFailureReasonString)) {
				authFailureReason = HelpshiftAuthFailureReason.AUTH_TOKEN_NOT_PROVIDED;
			} else if ("1".Equals(authFailureReasonString)) {
				authFailureReason = HelpshiftAuthFailureReason.INVALID_AUTH_TOKEN;
			}
			
			return authFailureReason;
		}
	}
}
