using System;
using System.Collections.Generic;
using UnityEngine;

namespace PRIDEREN.View
{
	/// <summary>
	/// One object a key, set in pairs in the inspector.
	/// </summary>
	[Serializable]
	public class ToggleObjects<TKey>
	{
		[SerializeField] private List<TKey> _keys = new List<TKey>();
		[SerializeField] private List<GameObject> _objects = new List<GameObject>();

		public List<GameObject> All { get { return _objects; } }

		public GameObject this[TKey key]
		{
			get { return _objects[_keys.IndexOf(key)]; }
		}
	}
}
