using System;

namespace Lorrorio.Core
{
	public static class VersionUtils
	{
		/// <summary>
		/// Compares the specified versions
		/// </summary>
		/// <param name="versionString1"></param>
		/// <param name="versionString2"></param>
		public static int CompareVersion(string versionString1, string versionString2)
		{
			// If both strings are null or empty
			if (string.IsNullOrEmpty(versionString1) && string.IsNullOrEmpty(versionString2))
			{
				// Versions considered equal by default since we can't compare them
				return 0;
			}

			// If the first string is null or empty
			if (string.IsNullOrEmpty(versionString1))
			{
				// The first version is considered less by default since we can't compare them
				return -1;
			}

			// If the second string is null or empty
			if (string.IsNullOrEmpty(versionString2))
			{
				// The first version is considered greater by default
				return 1;
			}

			// System.Version throws on text it cannot read, such as a single part like "1" or a
			// non-numeric part.
			var version1 = new System.Version(versionString1);
			var version2 = new System.Version(versionString2);

			// Parts compare as numbers, so "1.10" is greater than "1.9". "1.2" is less than
			// "1.2.0" because the missing part counts as lower.
			return version1.CompareTo(version2);
		}
	}
}
