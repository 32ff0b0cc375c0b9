// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour (not the engine): base of the UI components, with their overridable messages.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnValidate() { }
        protected virtual void OnRectTransformDimensionsChange() { }
        protected virtual void OnTransformChildrenChanged() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}
