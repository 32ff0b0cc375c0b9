/*
 * Unity component whose public array of object references is editable in the inspector.
 */
using UnityEngine;
using System;
using System.Xml.XPath;
using System.Xml.Serialization;

namespace Lorrorio.Unity.BuildTools
{
	public class ObjectList : MonoBehaviour
	{
		public UnityEngine.Object[] objects;
	}
}
