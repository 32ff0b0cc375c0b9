// Stand-in for Fabric's Answers analytics (a service, not rebuilt): logs the events it is sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fabric.Answers
{
	public static class Answers
	{
		private static void Note(string what, Dictionary<string, object> customAttributes)
		{
			string attributes = customAttributes == null ? "" : " {" + string.Join(", ", customAttributes.Select(p => p.Key + "=" + p.Value).ToArray()) + "}";
			Console.WriteLine("[Answers] " + what + attributes);
		}

		public static void LogLevelStart(string level, Dictionary<string, object> customAttributes = null)
		{
			Note("LevelStart " + level, customAttributes);
		}

		public static void LogLevelEnd(string level, double? score = null, bool? success = null, Dictionary<string, object> customAttributes = null)
		{
			Note("LevelEnd " + level + " score=" + score + " success=" + success, customAttributes);
		}

		public static void LogLogin(string method = null, bool? success = null, Dictionary<string, object> customAttributes = null)
		{
			Note("Login " + method + " success=" + success, customAttributes);
		}
	}
}
