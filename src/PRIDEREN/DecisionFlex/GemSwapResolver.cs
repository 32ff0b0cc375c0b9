/*
 * Picks a gem swap once and then replays it: the first Execute runs a full decision and caches the
 * selection, and each later call performs the cached actions against the cached context instead of
 * deciding again, until ClearActionCache forces a fresh decision.
 */
using RalvoTo.DecisionFlex;
using UnityEngine;
using PRIDEREN.AI;

namespace PRIDEREN.DecisionFlex
{
    public class GemSwapResolver : DecisionTicker, IGemSwapResolver
    {
        private ActionSelection _cacheSelection;

        private bool _useCachedDecision = false;

        public GemSwapResolver()
        {
        }

        public void ClearActionCache()
        {
            _useCachedDecision = false;
        }

        public bool Execute()
        {
            if (_useCachedDecision)
            {
                if (null != _cacheSelection.Actions)
                {
                    for (int index = 0; index < _cacheSelection.Actions.Count; ++index)
                    {
                        _cacheSelection.Actions[index].Perform(_cacheSelection.Context);
                    }
                }
            }
            else
            {
                MakeDecision();
            }

            // Set on both paths, so only ClearActionCache brings back a fresh MakeDecision.
            _useCachedDecision = true;

            _cacheSelection = Selection;

            return Selection.IsValid;
        }

        public string Name
        {
            get
            {
                return this.gameObject.name;
            }
        }
    }
}
