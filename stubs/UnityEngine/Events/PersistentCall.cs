// Stand-in (not the engine): one call of an event that the inspector sets up: a method of a target (an asset, a component, or a
// GameObject: then the first of its components that has the method), by name, with an optional argument (a string, or a number or
// bool written as one). The start's table fills it, as a scene or prefab file would.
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

        internal void Invoke()
        {
            if (!m_Target || string.IsNullOrEmpty(m_MethodName)) return;
            Object target = m_Target;
            MethodInfo best = Find(target);
            var go = target as GameObject;
            if (best == null && go != null)
                foreach (Component c in go.GetComponents<Component>()) if ((best = Find(c)) != null) { target = c; break; }
            if (best == null) { Debug.LogWarning("no method " + m_MethodName + " on " + m_Target.name + " for an event's call"); return; }
            object[] args = m_Argument == null ? new object[0]
                : new[] { System.Convert.ChangeType(m_Argument, best.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
            best.Invoke(target, args);
        }

        MethodInfo Find(Object target)
        {
            MethodInfo best = null;
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name != m_MethodName) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (m_Argument == null && ps.Length == 0) { best = m; break; }
                if (m_Argument != null && ps.Length == 1 && (best == null || ps[0].ParameterType == typeof(string))
                    && (ps[0].ParameterType == typeof(string) || ps[0].ParameterType.IsPrimitive)) best = m;
            }
            return best;
        }
    }
}
