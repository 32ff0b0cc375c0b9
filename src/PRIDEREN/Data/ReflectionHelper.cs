using System;
using System.Reflection;

namespace PRIDEREN.Data
{
    /// <summary>
    /// Reads and writes members by name, as DatabaseOverrider applies a server's override JSON
    /// onto the loaded components: fields by their backing name ("_cardPower"), properties by the
    /// JSON key ("CardPower", through the setter so the isset flag follows).
    /// </summary>
    public static class ReflectionHelper
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// The field's value, or null when the object has no such field.
        /// </summary>
        public static object GetFieldValue(object target, string fieldName)
        {
            FieldInfo field = target.GetType().GetField(fieldName, Members);
            return field != null ? field.GetValue(target) : null;
        }

        /// <summary>
        /// Sets the property from a JSON value, converted to the property's type (an enum from its
        /// number or name). An unknown property is left alone.
        /// </summary>
        public static void SetPropertyInfo(object target, string propertyName, object value)
        {
            PropertyInfo property = target.GetType().GetProperty(propertyName, Members);
            if (property == null || !property.CanWrite)
            {
                return;
            }
            Type type = property.PropertyType;
            object converted;
            if (type.IsEnum)
            {
                converted = value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, value);
            }
            else
            {
                converted = Convert.ChangeType(value, type);
            }
            property.SetValue(target, converted, null);
        }
    }
}
