/*
 * A serializable description of a property: the declaring type, namespace, name, property type and
 * static flag, which can be resolved back to a PropertyInfo. GetPropertyInfo first tries
 * UnityEngine or Assembly-CSharp according to the namespace, then every loaded assembly, and
 * caches a hit. Equality compares the type name and property name, while the hash also uses the
 * resolved PropertyInfo.
 */
using System;
using System.Reflection;

using UnityEngine;


namespace Lorrorio.Unity.Flow
{
    [Serializable]
    public sealed class PropertyInfoSignature : IMemberInfoSignature
    {
        private static readonly Assembly _assembly = Assembly.Load("Assembly-CSharp");
        private static readonly Assembly _unity = Assembly.Load("UnityEngine");
        
        [SerializeField]
        private string _namespace;
        
        [SerializeField]
        private string _typeName;
        
        [SerializeField]
        private string _propertyName;

        [SerializeField]
        private string _propertyType;
        
        [SerializeField]
        private bool _isStatic;
        
        private readonly int _hashCode;
        private          string _signature;
        
        private PropertyInfo _propertyInfo;

        public PropertyInfoSignature(PropertyInfo propertyInfo)
        {
            // A type in the global namespace is stored as "_".
            _namespace = string.IsNullOrEmpty(propertyInfo.ReflectedType.Namespace) ? "_" : propertyInfo.ReflectedType.Namespace;
            _typeName = propertyInfo.ReflectedType.FullName;
            _propertyName = propertyInfo.Name;
            _propertyType = propertyInfo.PropertyType.FullName;
            
            // PropertyInfo has no IsStatic of its own, so staticness is taken from an accessor:
            // the getter first, then the setter, and true when neither exists.
            var getter = propertyInfo.GetGetMethod(true); // any visibility
            var setter = propertyInfo.GetSetMethod(true);
            _isStatic = getter != null ? getter.IsStatic : setter != null ? setter.IsStatic : true;
            
            // For example, an instance property Bar on type Foo gives "-Foo.Bar". This text is
            // built only in the constructor.
            _signature = string.Format("{0}{1}.{2}", _isStatic ? "+" : "-", _typeName, _propertyName);
            
            _propertyInfo = propertyInfo;
            
        }

        public bool IsStatic
        {
            get { return _isStatic; }
        }

        public bool IsVoid
        {
            get { return _propertyType == typeof(void).FullName; }
        }

        public string PropertyType
        {
            get { return _propertyType; }
        }

        public string TypeName
        {
            get { return _typeName; }
        }

        public string Namespace
        {
            get { return _namespace; }
        }

        public string PropertyName
        {
            get { return _propertyName; }
        }

        public string Name
        {
            get { return _propertyName; }
        }

        public bool IsValid()
        {
            return !string.IsNullOrEmpty(_typeName) && GetPropertyInfo() != null;
        }

        public override int GetHashCode()
        {
            // Hashing requires _typeName to be set and the property to resolve, because it calls
            // GetHashCode on both.
            return _typeName.GetHashCode() ^ GetPropertyInfo().GetHashCode();
        }

        public override bool Equals(object obj)
        {
            PropertyInfoSignature info = obj as PropertyInfoSignature;

            return info != null && _typeName == info._typeName && _propertyName == info._propertyName;
        }
        
        public PropertyInfo GetPropertyInfo()
        {
            // A cached result is returned without checking that it still matches the stored names.
            if (_propertyInfo != null)
                return _propertyInfo;
            
            if (string.IsNullOrEmpty(_typeName))
                return null;

            Type type = null;
            
            if (_namespace == "UnityEngine")
                type = _unity.GetType(_typeName);
            else
                type = _assembly.GetType(_typeName);
            
            // The fallback scans all assemblies loaded in the AppDomain, in the order they are
            // returned, and the first one that has the type wins.
            if (type == null)
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                    if ((type = assembly.GetType(_typeName)) != null)
                        break;
            
            var flags = BindingFlags.NonPublic | BindingFlags.Public;
            
            if (_isStatic)
                flags |= BindingFlags.Static;
            else
                flags |= BindingFlags.Instance;

            if (type == null)
                return null;
            
            // The lookup is by name only, with the visibility and static flags. A null result is
            // not kept, so a later call searches again.
            _propertyInfo = type.GetProperty(_propertyName, flags);

            return _propertyInfo;
        }

        public override string ToString()
        {
            return _signature;
        }
    }
}
