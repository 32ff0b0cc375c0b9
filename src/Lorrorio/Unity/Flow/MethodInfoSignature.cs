/*
 * A Unity-serializable description of a method: the declaring type name, namespace, method name,
 * return type, parameter type names and static flag, which can be stored and later resolved back
 * to a MethodInfo. GetMethodInfo chooses the assembly to search from the stored namespace and
 * mscorlib flag, matches by name and by exact parameter type name sequence, and caches the hit.
 * Equality compares the type name, method name and parameter names, which lets instances serve as
 * dictionary keys in MethodCache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using UnityEngine;


namespace Lorrorio.Unity.Flow
{
    [Serializable]
    public sealed class MethodInfoSignature : IMemberInfoSignature
    {
        /// <summary>
        /// These loads run once in the static initializer; if one of the assemblies cannot be
        /// loaded, the type initializer throws.
        /// </summary>
        private static readonly Assembly _assembly = Assembly.Load("Assembly-CSharp");
        private static readonly Assembly _unity = Assembly.Load("UnityEngine");
        private static readonly Assembly _unityUI = Assembly.Load("UnityEngine.UI");
        private static readonly Assembly _mscorlib = Assembly.Load("mscorlib");
        
        [SerializeField]
        private string _namespace;
        
        [SerializeField]
        private string _typeName;
        
        [SerializeField]
        private string _methodName;

        [SerializeField]
        private string _returnType;
        
        [SerializeField]
        private List<string> _parameters = new List<string>();

        [SerializeField]
        private bool _isStatic;

        [SerializeField]
        private bool _isMscorlib;
        
        /// <summary>
        /// These two fields are not serialized, so a deserialized instance starts without them.
        /// GetMethodInfo fills _methodInfo again, and ToString falls back to PrettyPrint on every
        /// call.
        /// </summary>
        private string _signature;

        private MethodInfo _methodInfo;

        public MethodInfoSignature(MethodInfo methodInfo)
        {
            // A type in the global namespace is stored as "_".
            _namespace = string.IsNullOrEmpty(methodInfo.ReflectedType.Namespace) ? "_" : methodInfo.ReflectedType.Namespace;
            _typeName = methodInfo.ReflectedType.FullName;
            _methodName = methodInfo.Name;
            _returnType = methodInfo.ReturnType.FullName;
            _isStatic = methodInfo.IsStatic;
            // Parameter types are stored by FullName in declaration order; both GetMethodInfo and
            // Equals require an exact match of this list.
            _parameters = methodInfo.GetParameters().Select(x => x.ParameterType.FullName).ToList();
            // Marks types that mscorlib defines, so GetMethodInfo searches that assembly whatever
            // the namespace.
            _isMscorlib = _mscorlib == methodInfo.ReflectedType.Assembly;
            _methodInfo = methodInfo;
            _signature = PrettyPrint();
        }

        public bool IsStatic { get { return _isStatic; } }

        public bool IsVoid
        {
            get { return _returnType == typeof(void).FullName; }
        }

        public IList<string> Parameters { get { return _parameters; } }
        
        public string ReturnType { get { return _returnType; } }

        public string TypeName { get { return _typeName; } }

        public string Namespace { get { return _namespace; } }

        public string MethodName { get { return _methodName; } }

        public string Name { get { return _methodName; } }


        public bool IsValid()
        {
            // Resolves the method, so the first call may do reflection work.
            return !string.IsNullOrEmpty(_typeName) && GetMethodInfo() != null;
        }

        public override int GetHashCode()
        {
            // Hashes only the type name and method name, so overloads collide, but Equals still
            // separates them by parameters. Return type and static flag are ignored by both
            // methods.
            return (_typeName != null ? _typeName.GetHashCode() : 0) ^ (_methodName != null ? _methodName.GetHashCode() : 0);
        }

        public override bool Equals(object obj)
        {
            MethodInfoSignature sig = obj as MethodInfoSignature;

            if (sig != null && _typeName == sig._typeName && _methodName == sig._methodName && _parameters.Count == sig._parameters.Count)
            {
                for (int i = 0; i < _parameters.Count; ++i)
                {
                    if (_parameters[i] != sig._parameters[i])
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }


        public MethodInfo GetMethodInfo()
        {
            if (_methodInfo != null)
                return _methodInfo;

            Type type = null;

            // The checks run in order: mscorlib first, then the exact namespaces "UnityEngine" and
            // "UnityEngine.UI". Any other namespace, for example "UnityEngine.Events", is looked
            // up in Assembly-CSharp.
            if (_isMscorlib)
                type = _mscorlib.GetType(_typeName);
            else if (_namespace == "UnityEngine")
                type = _unity.GetType(_typeName);
            else if (_namespace == "UnityEngine.UI")
                type = _unityUI.GetType(_typeName);
            else
                type = _assembly.GetType(_typeName);

            // Both public and non-public methods are searched; the stored static flag adds either
            // Static or Instance.
            var flags = BindingFlags.NonPublic | BindingFlags.Public;
            
            if (_isStatic)
                flags |= BindingFlags.Static;
            else
                flags |= BindingFlags.Instance;

            if (type == null)
            {
                return null;
            }

            // Takes the first method whose name and parameter FullName sequence both match. If
            // none matches, _methodInfo stays null and the next call searches again.
            _methodInfo = type.GetMethods(flags).FirstOrDefault(x => x.Name == _methodName && x.GetParameters().Select(y => y.ParameterType.FullName).SequenceEqual(_parameters));

            return _methodInfo;
        }
        
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(_signature))
                return _signature;

            return PrettyPrint();
        }

        /// <summary>
        /// Builds "+" for static or "-" for instance, then the return type, the name, and the
        /// parameters as "type name" pairs joined by commas. For example, a static void Foo(int a)
        /// becomes "+System.Void Foo(System.Int32 a)". Parameter names come from the live
        /// MethodInfo because only the parameter types are stored.
        /// </summary>
        private string PrettyPrint()
        {
            var methodInfo = GetMethodInfo();

            return string.Format("{0}{1} {2}({3})",
                _isStatic ? "+" : "-",
                _returnType,
                _methodName,
                string.Join(",", methodInfo.GetParameters().Select(x => x.ParameterType.FullName + " " + x.Name).ToArray())
            );
        }
    }
}
