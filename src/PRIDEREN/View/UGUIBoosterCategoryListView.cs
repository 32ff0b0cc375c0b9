/*
 * Rebuilds a scrolling list of booster category views from product categories and leaves out any
 * category that isn't accessible. Categories that were expanded before a reload are expanded again
 * afterwards. One exit tween group plays forward when a booster opens and in reverse when the
 * opening ends, and the coroutine runs on the CoroutineHelper singleton. The remaining methods
 * look up views by id, lock or unlock categories and scrolling, and jump the scroll to a category.
 */
using UnityEngine;
using Lorrorio.Core.Extensions;
using PRIDEREN.Model;
using System.Collections.Generic;
using PRIDEREN.Service;
using PRIDEREN.Events;
using Lorrorio.Tween;
using System.Collections;
using Lorrorio.Core;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUIBoosterCategoryListView : MonoBehaviour
    {
        [SerializeField]
        private MainMenuEventDispatcher _mainMenuEventDispatcher;

        [SerializeField]
        private GameObject _boosterCategoryPrefab;
        [SerializeField]
        private RectTransform _listRoot;

        [SerializeField]
        private ScrollRect _scrollRect;

        [ShowName]
        [SerializeField]
        private TweenGroup _exitTween;

        /// <summary>
        /// Set while PlayExitTween runs; both animate methods skip starting another tween while it
        /// is true.
        /// </summary>
        private bool _isPlayingTween = false;

        private readonly List<UGUIBoosterCategoryView> _categoryViews = new List<UGUIBoosterCategoryView>();

        public void LoadCategories(List<ProductCategory> productCategories)
        {
            // Expanded ids are read before the old views are destroyed. A category with id "A"
            // that was expanded before the reload gets OnExpandToggle(true) once its new view is
            // built.
            List<string> expandedCategories = new List<string>();
            foreach(UGUIBoosterCategoryView view in _categoryViews)
            {
                if(view.IsExpanded)
                {
                    expandedCategories.Add(view.CategoryId);
                }
            }

            // The flag is cleared on every reload, so the exit tween can be started again after a
            // rebuild.
            _isPlayingTween = false;
            if (_listRoot != null)
            {
                _listRoot.DestroyAllChildrenImmediate();
            }
            _categoryViews.Clear();
            foreach (ProductCategory productCategory in productCategories)
            {
                // Inaccessible categories get no view at all, so the id lookups below can't find
                // them either.
                if(productCategory.IsAccessible())
                {
                    GameObject boosterCategoryObj = Instantiate(_boosterCategoryPrefab);
                    boosterCategoryObj.transform.SetParent(_listRoot, false);
                    (boosterCategoryObj.transform as RectTransform).sizeDelta = Vector3.one;

                    // Each non-purchasable category is moved to the top as it is added, so several
                    // of them end up first in the list, in reverse of their input order.
                    if (!productCategory.Purchasable)
                    {
                        boosterCategoryObj.transform.SetAsFirstSibling();
                    }

                    Nicol.Setup(boosterCategoryObj, productCategory.GetLocalizedName(), productCategory.Dates, _mainMenuEventDispatcher);

                    UGUIBoosterCategoryView categoryView = boosterCategoryObj.GetComponent<UGUIBoosterCategoryView>();
                    categoryView.LoadContent(productCategory);
                    _categoryViews.Add(categoryView);

                    if(expandedCategories.Contains(productCategory.Id))
                    {
                        categoryView.OnExpandToggle(true);
                    }
                }
            }
        }

        public void AnimateOpening()
        {
            if(!_isPlayingTween)
            {
                SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(PlayExitTween(false));
            }
        }

        /// <summary>
        /// The booster object is hidden before the exit tween starts.
        /// </summary>
        public void AnimateOpening(UGUIBoosterProductView boosterView)
        {
            boosterView.BoosterObject.SetActive(false);
            AnimateOpening();
        }

        public void OnBoosterOpeningDone()
        {
            if(!_isPlayingTween)
            {
                SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(PlayExitTween(true));
            }
        }

        /// <summary>
        /// In reverse mode the group is flipped before playing and flipped back afterwards, so the
        /// next forward call starts from its normal direction.
        /// </summary>
        private IEnumerator PlayExitTween(bool isReversed)
        {
            _isPlayingTween = true;

            if(isReversed)
            {
                _exitTween.ReverseAll();
            }

            yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(_exitTween.PlayAndWait());

            if(isReversed)
            {
                _exitTween.ReverseAll();
            }

            _isPlayingTween = false;
        }

        /// <summary>
        /// The loop doesn't stop at a match, so when several categories hold the id, the view from
        /// the last category in list order is returned; null if none holds it.
        /// </summary>
        public UGUIBoosterProductView GetBoosterViewByProductId(string id)
        {
            UGUIBoosterProductView view = null;
            foreach (UGUIBoosterCategoryView categoryView in _categoryViews)
            {
                // Products can have duplicates if the category has duplicates
                UGUIBoosterProductView gridView = categoryView.GetBoosterProductById(id);
                if (gridView != null)
                {
                    view = gridView;
                }
            }
            return view;
        }

        /// <summary>
        /// Returns the first category whose id matches, or null.
        /// </summary>
        public UGUIBoosterCategoryView GetCategoryViewById(string id)
        {
            foreach(UGUIBoosterCategoryView categoryView in _categoryViews)
            {
                if(categoryView.CategoryId == id)
                {
                    return categoryView;
                }
            }
            return null;
        }

        public void DisableOpenCategory(bool isDisabled)
        {
            foreach(UGUIBoosterCategoryView categoryView in _categoryViews)
            {
                categoryView.DisableOpenCategory(isDisabled);
            }
        }

        public void DisableCategoryScrolling(bool isDisabled)
        {
            _scrollRect.enabled = !isDisabled;
        }

        /// <summary>
        /// Scrolls so the view's top sits at the top of the viewport, after the layout's top
        /// padding. With a view y of -400 and a padding top of 20, the content moves to y = 380.
        /// The content must carry a VerticalLayoutGroup.
        /// </summary>
        public void ScrollToCategoryView(UGUIBoosterCategoryView view)
        {
            _scrollRect.content.anchoredPosition = new Vector2(0, - view.GetComponent<RectTransform>().anchoredPosition.y - (_scrollRect.content.GetComponent<VerticalLayoutGroup>()).padding.top);
        }
    }
}
