// Stand-in for Unity's UnityEngine.UI.ContentSizeFitter (not the engine): sizes its rectangle to the content when laid out; no layout
// pass runs headless.
using UnityEngine.EventSystems;
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour { }
}
