/*
 * Evergreen effect that records the distinct mana colours paid toward it. It can show how many
 * there are on an optional icon view.
 */
using PRIDEREN.Effects;
using PRIDEREN.Data;
using PRIDEREN.View;
using System.Collections.Generic;

namespace PRIDEREN.Effects
{
	public class Converge : EvergreenBase {

        private UGUIEvergreenIconView _view;

        /// <summary>
        /// Holds each colour at most once when added through AddColor; ColorsCount is its length.
        /// </summary>
        private List<ManaColor> _filledColors = new List<ManaColor>();
		public int ColorsCount { get { return _filledColors.Count; } }
		
        private void Awake() {
			SetEvergreenType(EvergreenType.Converge);
		}
        
        /// <summary>
        /// The view is used at once to show the current count, so it must not be null.
        /// </summary>
        public void SetView(UGUIEvergreenIconView view)
        {
            _view = view;
            _view.SetIconNumber(ColorsCount);
        }
        
        /// <summary>
        /// Duplicates are ignored: paying red, red, then green gives a count of 2. The view is
        /// updated only when a new colour is added.
        /// </summary>
        public void AddColor(ManaColor color)
        {
            if(!_filledColors.Contains(color))
            {
                _filledColors.Add(color);

                if (_view != null)
                {
                    _view.SetIconNumber(ColorsCount);
                }
            }
        }
        
        /// <summary>
        /// Only empties the list; an attached view is not updated here.
        /// </summary>
        public void Clear()
        {
            _filledColors.Clear();
        }
        
        /// <summary>
        /// Replaces this list with the other effect's colours, in order, and leaves the view
        /// unchanged. The argument must not be null.
        /// </summary>
        public void CopyColors(Converge otherConverge)
        {
            _filledColors.Clear();

            for (int i = 0; i < otherConverge._filledColors.Count; i++)
            {
                _filledColors.Add(otherConverge._filledColors[i]);
            }
        }
	}
}
