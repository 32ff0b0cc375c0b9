namespace Lorrorio.Unity.PresentationManager
{
    using System.Collections.Generic;
    using UnityEngine;

    public class PresentationStateContextRepo : ScriptableObject
    {
        /// <summary>
        /// Keyed by full type name, so only one context per concrete type can be registered at a
        /// time.
        /// </summary>
        private readonly Dictionary<string, PresentationStateContext> _contexts = new Dictionary<string, PresentationStateContext>();

        /// Register context of arbitrary class, that inherits \ref Lorrorio::Unity::PresentationManager::PresentationStateContext class
        public void Register(PresentationStateContext context)
        {
            // Dictionary.Add throws if a second context of the same type registers before the
            // first unregisters.
            _contexts.Add(context.GetType().FullName, context);
        }

        public void Unregister(PresentationStateContext context)
        {
            _contexts.Remove(context.GetType().FullName);
        }

        /// Get context of arbitrary class, that inherits \ref Lorrorio::Unity::PresentationManager::PresentationStateContext class
        /// \param T \ref Lorrorio::Unity::PresentationManager::PresentationStateContext inheritance
        public T GetContext<T>() where T : class
        {
            // Looks up the exact type name only; asking for a base class or interface of a
            // registered context throws KeyNotFoundException.
            return _contexts[typeof(T).FullName] as T;
        }

        /// Waits for context of arbitrary class, that inherits \ref Lorrorio::Unity::PresentationManager::PresentationStateContext class
        /// \param T \ref Lorrorio::Unity::PresentationManager::PresentationStateContext inheritance
        public IEnumerator<T> WaitContext<T>() where T : PresentationStateContext
        {
            string name = typeof(T).FullName;
            PresentationStateContext context = null;

            // Polls once per frame until a context of exactly type T registers; the final yield
            // returns the context as Current.
            while (!_contexts.TryGetValue(name, out context))
            {
                yield return null;
            }

            yield return context as T;
        }

        /// Indicates whether context exists which is Type or implements Type
        public bool HasContext<T>()
        {
            return _contexts.ContainsKey(typeof(T).FullName);
        }

        /// Get context by typename
        public PresentationStateContext GetContext(string typeName)
        {
            return _contexts[typeName];
        }

        /// Try get context of arbitrary class, that inherits \ref Lorrorio::Unity::PresentationManager::PresentationStateContext class
        /// \param T \ref Lorrorio::Unity::PresentationManager::PresentationStateContext inheritance
        public bool TryGetContext<T>(out T context) where T : PresentationStateContext
        {
            PresentationStateContext resolvedContext;

            bool result = _contexts.TryGetValue(typeof(T).FullName, out resolvedContext);
            // Keyed by exact type name, so the cast succeeds whenever the key was found.
            context = resolvedContext as T;

            return result;
        }

        /// Indicates whether context with the specified type exists
        /// \param typeName type name of context
        public bool HasContext(string typeName)
        {
            return _contexts.ContainsKey(typeName);
        }
    }
}
