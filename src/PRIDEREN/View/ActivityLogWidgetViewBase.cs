/*
 * Base for every activity-log page. The visible content sits under _root, which is hidden in Awake
 * until LoadContent shows it and UnloadContent hides it again, with IsContentLoaded tracking which
 * state applies. FadeIn and FadeOut play the assigned tween groups, which the carousel triggers on
 * all pages together.
 */
using UnityEngine;
using Lorrorio.Tween;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using Lorrorio.Localization;

namespace PRIDEREN.View
{
    public abstract class ActivityLogWidgetViewBase : MonoBehaviour
    {
        [SerializeField]
        private GameObject _root;

        [SerializeField]
        protected TweenGroup _fadeInTween;

        [SerializeField]
        protected TweenGroup _fadeOutTween;

        protected PRIDEREN.Data.Entity _entity;

        protected bool _isContentLoaded;

        public RectTransform FitWidthReference { get; set; }

        public PRIDEREN.Data.Entity Entity
        {
            get { return _entity; }
        }

        public bool IsContentLoaded
        {
            get { return _isContentLoaded; }
        }

        public virtual void Awake()
        {
            _root.SetActive(false);
        }

        public virtual void LoadContent()
        {
            _root.SetActive(true);
            _isContentLoaded = true;
            // When a width reference is given, the page's LayoutElement minimum width is set to it
            // so the page spans the viewport; with no reference or no LayoutElement the layout is
            // left alone.
            if (FitWidthReference != null)
            {
                LayoutElement thisLayout = GetComponent<LayoutElement>();
                if (thisLayout != null)
                {
                    thisLayout.minWidth = FitWidthReference.GetWidth();
                }
            }
        }

        public virtual void UnloadContent()
        {
            _root.SetActive(false);
            _isContentLoaded = false;
        }

        public void SetEntity(PRIDEREN.Data.Entity entity)
        {
            _entity = entity;
        }

        public void FadeIn()
        {
            if (_fadeInTween != null)
            {
                _fadeInTween.PlayGroup();
            }
        }

        public void FadeOut()
        {
            if (_fadeOutTween != null)
            {
                _fadeOutTween.PlayGroup();
            }
        }
    }
}
