using UnityEngine;

namespace Lorrorio.Unity.Debugger.Modules.Inspector
{
	/// <summary>
	/// Custom runtime inspector abstract implementation that must be inherited in order to provide a custom
	/// runtime debugger GUI for a given class type.
	/// </summary>
	public abstract class CustomRuntimeInspectorBase
	{
		/// <summary>
		/// Gets the target being inspected.
		/// </summary>
		/// <value>The target.</value>
		public object target { get; set; }

		/// <summary>
		/// Gets the position of the GUI box being created for the inspector.
		/// Use this position in order to limit the drag'n'drop area.
		/// </summary>
		/// <value>The position.</value>
		public Rect position { get; set; }

		/// <summary>
		/// This will be called once on startup. Initialize your inspector here.
		/// </summary>
		public virtual void Init() { }

		/// <summary>
		/// This method is called every itteration coming from the inspectable objects.
		/// Use the proper GUI calls for your class type to inspect and modify your values directly
		/// in this method.
		/// </summary>
		public virtual void OnInspectorGUI() { }
	}
}
