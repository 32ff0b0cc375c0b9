// Stand-in (not the engine): one call of an event that the inspector sets up: a method of a target (an asset, a component, or a
// GameObject: then the first of its components that has the method), by name (public or not, as the engine finds it), with an optional argument (a string, or a number or
// bool written as one). Without an argument, a method that takes the event's values gets them (Unity's dynamic call), else one
// without parameters is called. The start's table fills it, as a scene or prefab file would.
using System;
using System.Reflection;
namespace UnityEngine.Events
{
    [Serializable]
    public sealed class PersistentCall
    {
        [SerializeField] Object m_Target;
        [SerializeField] string m_MethodName;
        [SerializeField] string m_Argument;

        // types: the event's parameter types; values: what Invoke was given.
        internal void Invoke(Type[] types, object[] values)
        {
            if (!m_Target || string.IsNullOrEmpty(m_MethodName)) return;
            Object target = m_Target;
            MethodInfo best = Find(target, types);
            var go = target as GameObject;
            if (best == null && go != null)
                foreach (Component c in go.GetComponents<Component>()) if ((best = Find(c, types)) != null) { target = c; break; }
            if (best == null) { Debug.LogWarning("no method " + m_MethodName + " on " + m_Target.name + " for an event's call"); return; }
            object[] args = m_Argument != null
                ? new[] { System.Convert.ChangeType(m_Argument, best.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) }
                : best.GetParameters().Length == 0 ? new object[0] : values;
            // As a delegate would, the method's own exception reaches the caller.
            try { best.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        MethodInfo Find(Object target, Type[] types)
        {
            MethodInfo best = null;
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != m_MethodName) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (m_Argument == null && types.Length > 0 && Takes(ps, types)) return m;
                if (m_Argument == null && ps.Length == 0) best = m;
                if (m_Argument != null && ps.Length == 1 && (best == null || ps[0].ParameterType == typeof(string))
                    && (ps[0].ParameterType == typeof(string) || ps[0].ParameterType.IsPrimitive)) best = m;
            }
            return best;
        }

        static bool Takes(ParameterInfo[] ps, Type[] types)
        {
            if (ps.Length != types.Length) return false;
            for (int i = 0; i < ps.Length; i++) if (!ps[i].ParameterType.IsAssignableFrom(types[i])) return false;
            return true;
        }
    }
}
