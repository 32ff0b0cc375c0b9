using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

namespace Lorrorio.Unity.Debugger.Modules.Inspector
{
	/// <summary>
	/// Default inspector to be used if a <see cref="CustomRuntimeInspectorBase" /> is not provided for a given type.
	/// </summary>
	public class DefaultRuntimeInspector : CustomRuntimeInspectorBase
	{
		/// <summary>
		/// Bindings flags to get all instance and static info from types.
		/// This made the source more readable.
		/// </summary>
		private const BindingFlags _kAllFlags		= BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		/// <summary>
		/// Instance and static, public binding flags.
		/// </summary>
		private const BindingFlags _kPublicFlags	= BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

		/// <summary>
		/// Instance, private binding flags.
		/// </summary>
		private const BindingFlags _kPrivateFlags	= BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>
		/// List of fields to be drawn.
		/// Only public fields or fields declared as serializable are included.
		/// </summary>
		private List<FieldInfo> _fields = new List<FieldInfo>();

		/// <summary>
		/// When initializing, collect all fields from the object type and check for public and serializable
		/// modifiers. Non conformant variables are ignored.
		/// </summary>
		public override void Init()
		{
			// The flag set includes static fields, so static non-constant members that are public or marked
			// SerializeField also appear and get edited. Only fields declared on the runtime type
			// itself are returned, so private fields of base classes are not seen.
			FieldInfo[] fields = target.GetType().GetFields(_kAllFlags);
			for (int i = 0, k = fields.Length; i < k; ++i)
			{
				// Constants cannot be written, so they are not shown.
				if (fields[i].IsLiteral)
					continue;
				// Only public fields or serializable will be shown.
				if (fields[i].IsPublic)
					_fields.Add(fields[i]);
				else
				{
					// Non-public fields are shown only when they are marked SerializeField, which
					// mirrors Unity's own rule for serialized fields.
					object[] atts = fields[i].GetCustomAttributes(false);
					for (int j = 0, kk = atts.Length; j < kk; ++j)
						if (atts[j] is SerializeField)
						{
							_fields.Add(fields[i]);
							break;
						}
				}
			}
		}

		/// <summary>
		/// Default GUI.
		/// </summary>
		public override void OnInspectorGUI()
		{
			// Create GUI fields for each valid field in this type.
			for (int i = 0, k = _fields.Count; i < k; ++i)
			{
				// The type is matched exactly, so subclasses and other numeric types fall through
				// to the read-only display. Every supported field is written back on every GUI
				// pass, even when it is unchanged.
				System.Type type = _fields[i].FieldType;
				if (type == typeof(Vector2))
					_fields[i].SetValue(target, RuntimeGUILayout.Vector2Field(_fields[i].Name, (Vector2)_fields[i].GetValue(target)));
				else if (type == typeof(Vector3))
					_fields[i].SetValue(target, RuntimeGUILayout.Vector3Field(_fields[i].Name, (Vector3)_fields[i].GetValue(target)));
				else if (type == typeof(Vector4))
					_fields[i].SetValue(target, RuntimeGUILayout.Vector4Field(_fields[i].Name, (Vector4)_fields[i].GetValue(target)));
				else if (type == typeof(float))
					_fields[i].SetValue(target, RuntimeGUILayout.FloatField(_fields[i].Name, (float)_fields[i].GetValue(target)));
				else if (type == typeof(double))
					_fields[i].SetValue(target, RuntimeGUILayout.DoubleField(_fields[i].Name, (double)_fields[i].GetValue(target)));
				else if (type == typeof(int))
					_fields[i].SetValue(target, RuntimeGUILayout.IntField(_fields[i].Name, (int)_fields[i].GetValue(target)));
				else if (type == typeof(long))
					_fields[i].SetValue(target, RuntimeGUILayout.LongField(_fields[i].Name, (long)_fields[i].GetValue(target)));
				else if (type == typeof(string))
					_fields[i].SetValue(target, RuntimeGUILayout.StringField(_fields[i].Name, (string)_fields[i].GetValue(target)));
				else if (type == typeof(bool))
					_fields[i].SetValue(target, RuntimeGUILayout.BoolField(_fields[i].Name, (bool)_fields[i].GetValue(target)));
				else if(type.IsEnum)
					_fields[i].SetValue(target, RuntimeGUILayout.EnumField(_fields[i].Name, _fields[i].GetValue(target), type));
				else
					DrawUnsupportedField(_fields[i]);
			}
		}

		/// <summary>
		/// Draws the unsupported field type.
		/// </summary>
		/// <param name="info">Field info.</param>
		private void DrawUnsupportedField(FieldInfo info)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Space(5f);
			GUILayout.Label(string.Format("{0}", info.Name));
			GUILayout.FlexibleSpace();
			// Unsupported values are shown read-only through ToString, and null is printed as
			// "(null)".
			object value = info.GetValue(target);
			GUILayout.Label(string.Format("{0}", null == value ? "(null)" : value.ToString()));
			GUILayout.Space(5f);
			GUILayout.EndHorizontal();
		}
	}
}
