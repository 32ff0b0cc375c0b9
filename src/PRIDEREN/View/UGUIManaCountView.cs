/*
 * Pairs a color image with a count label for one mana color. Setting Count stores the value and
 * writes it to the label at once. For example, assigning 3 shows "3".
 */
using Lorrorio.Core;
using PRIDEREN.Data;

using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
public class UGUIManaCountView : MonoBehaviour
    {
        [SerializeField] private Image _colorImage;
        [SerializeField] private Text _countLabel;

		private int _count;

        public Image ColorImage
        {
            get { return _colorImage; }
        }

        public int Count
        {
            get { return _count; }
            set
            {
                _count = value;
                _countLabel.text = _count.ToString();
            }
        }

        /// <summary>
        /// The color is only stored here; nothing in this class reads it.
        /// </summary>
        public ManaColor AssociatedColor { get; set; }
    }
}
