// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (not the engine): the UI's selection; input comes from the start's commands.
using System.Collections.Generic;
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        public static EventSystem current { get { return s_Current; } set { s_Current = value; } }
        public GameObject currentSelectedGameObject { get; private set; }
        protected override void OnEnable() { if (s_Current == null) s_Current = this; }
        protected override void OnDisable() { if (s_Current == this) s_Current = null; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
        // No screen: the pointer is over nothing unless the start's input says otherwise.
        public bool IsPointerOverGameObject() { return false; }
        // The object the start's input puts under the finger (none until it names one: no screen is laid out to hit); RaycastAll
        // answers it while it is active.
        static GameObject s_UnderPointer;
        public static void SetObjectUnderPointer(GameObject go) { s_UnderPointer = go; }
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            if (s_UnderPointer != null && s_UnderPointer.activeInHierarchy)
                raycastResults.Add(new RaycastResult { gameObject = s_UnderPointer, screenPosition = eventData.position });
        }
    }
}
