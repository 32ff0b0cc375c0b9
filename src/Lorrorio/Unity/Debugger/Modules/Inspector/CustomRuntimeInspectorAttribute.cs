using UnityEngine;
using System;

namespace Lorrorio.Unity.Debugger.Modules.Inspector
{
	/// <summary>
	/// Allows for the definition of a custom GUI for a given class.
	/// Pass along the Type to the parameters and it will be drawn using this inspector implementation.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class CustomRuntimeInspectorAttribute : Attribute
	{
		/// <summary>
		/// Field. The type that is being inspected.
		/// </summary>
		private Type _inspectedType;

		/// <summary>
		/// Field. Whether or not to track inheritance.
		/// </summary>
		private bool _inherited;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="inspectedType">Type being inspected.</param>
		/// <param name="inherited">If <c>true</c> inherited.</param>
		public CustomRuntimeInspectorAttribute(Type inspectedType, bool inherited = true)
		{
			// The type is stored as given. A null inspectedType would make registration fail when
			// it is used as a dictionary key.
			_inspectedType = inspectedType;
			_inherited = inherited;
		}

		/// <summary>
		/// Gets the inspected type.
		/// </summary>
		/// <value>The inspected type.</value>
		public Type inspectedType { get { return _inspectedType; } }

		/// <summary>
		/// Gets a value indicating whether this <see cref="Lorrorio.Unity.Debugger.Modules.Inspector.CustomRuntimeInspectorAttribute"/> is inherited.
		/// </summary>
		/// <value><c>true</c> if inherited; otherwise, <c>false</c>.</value>
		public bool inherited { get { return _inherited; } }
	}
}
