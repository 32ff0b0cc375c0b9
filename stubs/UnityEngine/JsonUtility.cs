// Stand-in for Unity's UnityEngine.JsonUtility (not the engine): JSON of the serialized fields (public or [SerializeField]), as Unity writes it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;
namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            var sb = new StringBuilder();
            if (obj != null) Write(sb, obj, obj.GetType());
            return sb.ToString();
        }
        public static T FromJson<T>(string json)
        {
            // Arrays, lists and primitives are also read at the root in this stub, whereas Unity's
            // FromJson accepts only a JSON object there and throws for other types.
            using (JsonDocument doc = JsonDocument.Parse(json)) return (T)Read(doc.RootElement, typeof(T));
        }

        static void Write(StringBuilder sb, object v, Type t)
        {
            if (v == null) { sb.Append(t == typeof(string) ? "\"\"" : "null"); return; }
            if (v is string) { sb.Append(JsonSerializer.Serialize((string)v)); return; }
            if (v is bool) { sb.Append((bool)v ? "true" : "false"); return; }
            if (t.IsEnum) { sb.Append(Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture)); return; }
            if (t.IsPrimitive) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            var list = v as IList;
            if (list != null)
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                sb.Append('[');
                for (int i = 0; i < list.Count; i++) { if (i > 0) sb.Append(','); Write(sb, list[i], e); }
                sb.Append(']');
                return;
            }
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in FieldCopier.SerializedFields(v.GetType()))
            {
                if (!first) sb.Append(',');
                first = false;
                sb.Append(JsonSerializer.Serialize(f.Name)).Append(':');
                Write(sb, f.GetValue(v), f.FieldType);
            }
            sb.Append('}');
        }

        static object Read(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool)) return e.GetBoolean();
            if (t.IsEnum) return Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = new List<object>();
                foreach (JsonElement item in e.EnumerateArray()) items.Add(Read(item, et));
                if (t.IsArray) { Array a = Array.CreateInstance(et, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); return a; }
                var l = (IList)Activator.CreateInstance(t);
                foreach (object o in items) l.Add(o);
                return l;
            }
            object obj = FieldCopier.EmptyInstance(t);
            foreach (FieldInfo f in FieldCopier.SerializedFields(t))
            {
                JsonElement v;
                if (e.TryGetProperty(f.Name, out v)) f.SetValue(obj, Read(v, f.FieldType));
            }
            return obj;
        }
    }
}
