using UnityEngine;

namespace Lorrorio.Core
{
    /// <summary>
    /// Instance finds the component of type T in the scene, or makes an object that holds one. The
    /// first one to wake becomes the instance; subclasses set up in OnSingletonAwake.
    /// </summary>
    public class SingletonBehaviour<T> : CoreMonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        private void Awake()
        {
            if (_instance == null)
            {
                _instance = this as T;
            }
            OnSingletonAwake();
        }

        protected virtual void OnSingletonAwake()
        {
        }

        protected virtual void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}
