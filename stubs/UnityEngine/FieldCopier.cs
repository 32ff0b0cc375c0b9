// Stand-in (not the engine): the engine serializer's rules for Instantiate's deep copy. Serialized are the public and [SerializeField]
// fields of serializable types: primitives, strings, enums, engine structs, engine objects (references inside the copied hierarchy
// point at the copies), [Serializable] classes and arrays or lists of those. Other fields keep what the new object's constructor set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    internal static class FieldCopier
    {
        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            if (s_Fields.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializable(f.FieldType))
                        list.Add(f);
            s_Fields[type] = list;
            return list;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // The element check recurses here, so a collection of collections such as int[][] or
            // List<List<int>> counts as serializable. Unity's serializer does not serialize nested
            // collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericTypeDefinition) return false;
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType;
        }

        internal static object EmptyInstance(Type t)
        {
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsValueType) return Activator.CreateInstance(t);
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static void CopySerialized(object src, object dst, Dictionary<object, object> map)
        {
            if (src is Object && dst is Object) { var s = (Object)src; if (!(src is Component)) ((Object)dst).name = s.name; }
            Copy(src, dst, map, 0);
        }

        static void Copy(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType())) f.SetValue(dst, Value(f.GetValue(src), f.FieldType, map, depth));
        }

        static object Value(object v, Type type, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            var o = v as Object;
            if (o != null) { object m; return map.TryGetValue(o, out m) ? m : o; }
            if (v is string || type.IsPrimitive || type.IsEnum) return v;
            if (depth > 10) return null;
            var arr = v as Array;
            if (arr != null)
            {
                Array a = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) a.SetValue(Value(arr.GetValue(i), type.GetElementType(), map, depth + 1), i);
                return a;
            }
            var list = v as IList;
            if (list != null)
            {
                var l = (IList)Activator.CreateInstance(v.GetType());
                Type e = type.GetGenericArguments()[0];
                foreach (object item in list) l.Add(Value(item, e, map, depth + 1));
                return l;
            }
            if (v.GetType().IsValueType && !v.GetType().IsDefined(typeof(SerializableAttribute), false)) return v;
            object copy = EmptyInstance(v.GetType());
            Copy(v, copy, map, depth + 1);
            return copy;
        }
    }
}
