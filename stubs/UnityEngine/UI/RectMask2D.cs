// Stand-in for Unity's UnityEngine.UI.RectMask2D (not the engine): clips children to its rectangle when drawn; nothing is drawn headless.
using UnityEngine.EventSystems;
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class RectMask2D : UIBehaviour
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }
}
