// Stand-in for Unity's UnityEngine.UI.Mask (not the engine): clips children when drawn; nothing is drawn headless.
using UnityEngine.EventSystems;
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }
}
