/*
 * Base for view controllers. Non-forced UpdateView calls are merged into a single OnUpdateView on
 * the next Update. A forced call runs OnUpdateView immediately and leaves any pending deferred
 * refresh in place.
 */
using Lorrorio.Core;

namespace PRIDEREN.Controller
{
    public abstract class ControllerBase : CoreMonoBehaviour
    {
        bool _updateView;

        bool _animated = true;

        public bool Animated
        {
            get { return _animated; }
            set { _animated = value; }
        }

        protected virtual void Update()
        {
            if (_updateView)
            {
                OnUpdateView();
                _updateView = false;
            }
        }

        public virtual void UpdateView(bool forced = false)
        {
            if (forced)
            {
                OnUpdateView();
            }
            else
            {
                _updateView = true;
            }
        }

        protected abstract void OnUpdateView();
    }
}
