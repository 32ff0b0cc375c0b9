/*
 * Maps a type name to a Type by choosing one of four preloaded assemblies: mscorlib when flagged,
 * otherwise UnityEngine.UI or UnityEngine by name prefix, and Assembly-CSharp for everything else.
 * It returns null for an empty name or when the chosen assembly lacks the type, and it never tries
 * a second assembly.
 */
using System;
using System.Reflection;

namespace Lorrorio.Unity.Flow
{
    public static class RuntimeAssembly
    {
        private static Assembly _assembly = Assembly.Load("Assembly-CSharp");
        private static Assembly _unity = Assembly.Load("UnityEngine");
        private static Assembly _unityUI = Assembly.Load("UnityEngine.UI");
        private static Assembly _mscorlib = Assembly.Load("mscorlib");

        public static Type GetType(string namespaceName, string typeName, bool isMscorlib = false)
        {
            // Joins the two parts with "."; for example, ("Game", "Player") becomes "Game.Player".
            return GetType(namespaceName + "." + typeName, isMscorlib);
        }

        public static Type GetType(string fullName, bool isMscorlib = false)
        {
            Type type = null;
            
            if (string.IsNullOrEmpty(fullName))
                return null;

            if (isMscorlib)
                type = _mscorlib.GetType(fullName);
            else if (fullName.StartsWith("UnityEngine.UI"))
                type = _unityUI.GetType(fullName);
            else if (fullName.StartsWith("UnityEngine"))
                type = _unity.GetType(fullName);
            else
                type = _assembly.GetType(fullName);

            return type;
        }
    }
}
