using System;

using UnityEngine;

using Lorrorio.Core;


namespace PRIDEREN.Model
{
    /// <summary>
    /// Base for components that keep their own copy of serialized data.
    /// </summary>
    public class DataModelBase<T> : CoreMonoBehaviour where T : ICloneable
    {
        [SerializeField]
        protected T _data = default(T);

        public DataModelBase()
        {
        }

        public T Data { get { return _data; } }

        /// <summary>
        /// Stores a clone, so later edits to the caller's object do not reach this model; data must
        /// not be null.
        /// </summary>
        public void SetData(T data)
        {
            _data = (T)data.Clone();
        }
    }
}
