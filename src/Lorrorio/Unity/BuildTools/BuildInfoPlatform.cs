/*
 * Declares BuildInfoPlatform as an empty class with no members at all.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.XPath;
using System.Xml.Serialization;

namespace Lorrorio.Unity.BuildTools
{
	public class BuildInfoPlatform
	{
	
	}
}
