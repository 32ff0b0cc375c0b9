using UnityEngine;

namespace Lorrorio.Core
{
    /// <summary>
    /// A singleton whose object is kept across scene loads, from its waking or its first use.
    /// </summary>
    public class IndestructibleSingletonBehaviour<T> : SingletonBehaviour<T> where T : MonoBehaviour
    {
        public static new T Instance
        {
            get
            {
                var instance = SingletonBehaviour<T>.Instance;
                DontDestroyOnLoad(instance.gameObject);
                return instance;
            }
        }

        protected override void OnSingletonAwake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
