/*
 * Holds a star rating, shows it as a fill fraction on an image and broadcasts each selection
 * through a UnityEvent carrying the index.
 */
namespace PRIDEREN.RateMe
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;

    public class OnSelectStarEvent : UnityEvent<int>
    {

    }

    public class StarSlider : MonoBehaviour
    {
        [SerializeField]
        private Image _imageToFill;

        [SerializeField]
        private float _stepSize;

        [SerializeField]
        private int _startingIndex;

        private int _currentIndex;

        public int CurrentIndex
        {
            get
            {
                return _currentIndex;
            }
        }

        public OnSelectStarEvent OnSelectStar = new OnSelectStarEvent();

        private void Start()
        {
            SelectStar(_startingIndex);
        }

        public void SelectStar(int index)
        {
            _currentIndex = index;
            // Fill is index times _stepSize clamped to 0..1; with step 0.2, index 3 fills 0.6 and
            // index 6 caps at 1, while CurrentIndex keeps 6.
            _imageToFill.fillAmount = Mathf.Clamp01(index * _stepSize);

            OnSelectStar.Invoke(index);
        }



    }
}
