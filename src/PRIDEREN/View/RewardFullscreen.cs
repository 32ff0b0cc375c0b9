/*
 * Exposes the serialized text, mask, background, root and planeswalker references of a fullscreen
 * reward view as read-only properties, so other code can change those objects without reassigning
 * them.
 */
namespace PRIDEREN.View
{
    using TMPro;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class RewardFullscreen : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _text;
        [SerializeField]
        private Mask _mask;
        [SerializeField]
        private RawImage _background;
        [SerializeField]
        private GameObject _planeswalker;
        [SerializeField]
        private Transform _root;

        /// <summary>
        /// Each getter returns the Inspector-assigned reference unchanged, so it is null if the
        /// field was left empty in the Inspector.
        /// </summary>
        public Transform Root
        {
            get
            {
                return _root;
            }
        }

        public TextMeshProUGUI Text
        {
            get
            {
                return _text;
            }
        }

        public Mask Mask
        {
            get
            {
                return _mask;
            }
        }

        public RawImage Background
        {
            get
            {
                return _background;
            }
        }

        public GameObject Planeswalker
        {
            get
            {
                return _planeswalker;
            }
        }
    }
}
