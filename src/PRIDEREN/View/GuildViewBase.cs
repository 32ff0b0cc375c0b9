using System;
using System.Collections.Generic;
using UnityEngine;

namespace PRIDEREN.View
{
    /// <summary>
    /// Base class representing a UI component for the guild Screen. Based on a controller (GuildController).
    /// </summary>
    public abstract class GuildViewBase : MonoBehaviour
    {
        [SerializeField]
        private GuildController _controller;
        public GuildController TopController
        {
            get
            {
                return _controller;
            }
        }

        private readonly Dictionary<GameObject, Func<bool>> _shouldBeEnabled = new Dictionary<GameObject, Func<bool>>();

        /// <summary>
        /// Dictionary of bool returning function, mapped by gameobject to update. Refresh the view when assigned to UpdateView.
        /// </summary>
        protected Dictionary<GameObject, Func<bool>> ShouldBeEnabled
        {
            get
            {
                return _shouldBeEnabled;
            }
        }

        /// <summary>
        /// Update any View component that depends on the Screen State. Based on a Dictionary of GameObject -> Function binding.
        /// </summary>
        public void UpdateView()
        {
            foreach (var item in ShouldBeEnabled)
            {
                item.Key.SetActive(item.Value());
            }
            // Only update view when active !
            if (isActiveAndEnabled && gameObject.activeInHierarchy)
            {
                SetViewState();
            }
        }

        /// <summary>
        /// Update any non GameObject element of the view. Not called whenever the underliyng view is not active.
        /// </summary>
        protected virtual void SetViewState()
        {
        }
    }
}
