namespace Lorrorio.Unity.PresentationManager
{
    using UnityEngine;

    /// Represents a set of related logics, can be controlled by Implementation
    /// Provides interface to Repo
    public abstract class PresentationStateContext : MonoBehaviour
    {
        /// Repo, must be set in inspector
        [SerializeField]
        protected PresentationStateContextRepo _repo;

        /// This method being “magic”, Unity will recognize it and call this method
        /// upon the script initialization. Registers the context in the Repo
        public virtual void Awake()
        {
            // The repo field must be assigned in the inspector, otherwise Awake throws.
            _repo.Register(this);
        }

        /// This method being “magic”, Unity will recognize it and call this method
        /// upon the script deletion. Unregisters the context in the Repo
        public virtual void OnDestroy()
        {
            // Unregistering removes by type name, so it drops whatever context of this type is
            // registered, even if another instance replaced it.
            _repo.Unregister(this);
        }
    }
}
