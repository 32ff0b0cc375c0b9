/*
 * Lists win and loss results as rows under _list, and toggles the panel between a fixed collapsed
 * height and a height that fits every row. Content load and unload are passed down to each row.
 */
using Lorrorio.Tween;
using PRIDEREN.Data;
using System.Collections.Generic;
using UnityEngine;

namespace PRIDEREN.View
{
    public class ActivityLogWidgetMultipleResultView : ActivityLogWidgetViewBase
    {
        [SerializeField]
        private RectTransform _list;
        [SerializeField, ShowName]
        TweenGroup _expendTween;
        [SerializeField]
        private Transform _winChildPrefab;
        [SerializeField]
        private Transform _lostChildPrefab;

        /// <summary>
        /// Records the state before the next click; it starts false, so the first click expands.
        /// </summary>
        private bool _expended;
        [SerializeField]
        float _collapsedHeight = 250;
        [SerializeField]
        float _buttonHeight = 50;
        [SerializeField]
        float _rowHeight = 100;

        List<ActivityLogWidgetSingleResultView> _children = new List<ActivityLogWidgetSingleResultView>();

        public void AddResult(ActivityLogResultData result)
        {
            Transform child;
            if (result.Win)
            {
                child = Instantiate(_winChildPrefab);
            }
            else
            {
                child = Instantiate(_lostChildPrefab);
            }

            var singleResult = child.GetComponent<ActivityLogWidgetSingleResultView>();
            singleResult.SetMessage(result.Message);
            _children.Add(singleResult);
            // Passing false keeps the prefab's local layout values instead of its world position.
            child.SetParent(_list, false);
        }

        /// <summary>
        /// The expanded height is _buttonHeight plus one _rowHeight per child of _list: with the
        /// defaults and 4 rows, 50 + 4 × 100 = 450. Collapsing returns to _collapsedHeight, 250 by
        /// default. childCount counts every transform under _list, not only added results.
        /// </summary>
        public void OnSeeMoreClick()
        {
            if(_expended == true)
            {
                _expendTween.MainTweenData.ToFloat = _collapsedHeight;
            }
            else
            {
                var height = _buttonHeight + _list.childCount * _rowHeight;
                _expendTween.MainTweenData.ToFloat = height;
            }

            _expendTween.PlayGroup();

            _expended = !_expended;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            foreach(var child in _children)
            {
                child.LoadContent();
            }
        }

        public override void UnloadContent()
        {
            base.UnloadContent();

            foreach(var child in _children)
            {
                child.UnloadContent();
            }
        }
    }
}
