/*
 * Keeps selections from one AI target choice for the next. Four slots remember the latest pick and
 * select-one results as pairs of chosen target and remaining candidates. A dictionary maps any
 * object key to a SelectionRequest. Each slot is a plain property that every writer overwrites,
 * and nothing in this class resets the slots.
 */
using Lorrorio.Core;
using PRIDEREN.Data;
using System.Collections.Generic;
using UnityEngine;

namespace PRIDEREN.Selectors
{
    public class SelectionCache : SingletonBehaviour<SelectionCache>
    {
        private SelectionRequest _lastPickOneTargetSelection = null;
        private SelectionRequest _lastPickOneRestSelection = null;
        private SelectionRequest _lastSelectOneTargetSelection = null;
        private SelectionRequest _lastSelectOneRestSelection = null;
        private Dictionary<object, SelectionRequest> _cache = new Dictionary<object, SelectionRequest>();

        public SelectionRequest LastPickOneTargetSelection
        {
            get { return _lastPickOneTargetSelection; }
            set { _lastPickOneTargetSelection = value; }
        }

        public SelectionRequest LastPickOneRestSelection
        {
            get { return _lastPickOneRestSelection; }
            set { _lastPickOneRestSelection = value; }
        }

        public SelectionRequest LastSelectOneTargetSelection
        {
            get { return _lastSelectOneTargetSelection; }
            set { _lastSelectOneTargetSelection = value; }
        }

        public SelectionRequest LastSelectOneRestSelection
        {
            get { return _lastSelectOneRestSelection; }
            set { _lastSelectOneRestSelection = value; }
        }

        /// <summary>
        /// Adding an existing key replaces its request instead of throwing, so the latest Add for a
        /// key wins.
        /// </summary>
        public void Add(object obj, SelectionRequest request)
        {
            if (_cache.ContainsKey(obj))
            {
                _cache[obj] = request;
            }
            else
            {
                _cache.Add(obj, request);
            }
        }
        public void Remove(object obj)
        {
            _cache.Remove(obj);
        }

        /// <summary>
        /// A missing key yields null, the default value left by TryGetValue.
        /// </summary>
        public SelectionRequest Get(object obj)
        {
            SelectionRequest request;
            _cache.TryGetValue(obj, out request);
            return request;
        }

        /// <summary>
        /// Only the dictionary is emptied; the four Last slots keep their values.
        /// </summary>
        public void Clear()
        {
            _cache.Clear();
        }

    }
}
