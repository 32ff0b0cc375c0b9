/*
 * Declares BuildInfoBundle as an empty class without fields or methods.
 */
using UnityEngine;
using System.Xml.XPath;
using System.Xml.Serialization;

namespace Lorrorio.Unity.BuildTools
{
	public class BuildInfoBundle
	{
	
	}
}
