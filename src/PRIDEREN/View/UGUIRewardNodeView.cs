/*
 * Shows one node on a reward track as locked, available or claimed by switching three child roots,
 * and hides the connector on the last node.
 */
using PRIDEREN.Data;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class UGUIRewardNodeView : MonoBehaviour
    {
        [SerializeField]
        private GameObject _lockedRoot;
        [SerializeField]
        private GameObject _availableRoot;
        [SerializeField]
        private GameObject _claimedRoot;
        [SerializeField]
        private GameObject _connector;


        private bool _locked;

        /// <summary>
        /// The setter switches only the locked and available roots; the claimed root keeps its
        /// state until SetClaimed runs.
        /// </summary>
        public bool Locked
        {
            get => _locked;
            set
            {
                _locked = value;
                _lockedRoot.SetActive(_locked);
                _availableRoot.SetActive(!_locked);
            }
        }

        private bool _claimed;

        /// <summary>
        /// Stores the flag only; no root changes until SetClaimed is called.
        /// </summary>
        public bool Claimed
        {
            get => _claimed;
            set
            {
                _claimed = value;
            }
        }

        public void SetRewardData(RewardData data, bool last)
        {
            gameObject.name = data.Id;

            // The last node has no following node, so its connector is hidden.
            _connector.SetActive(!last);
        }

        public void SetClaimed(bool claimed)
        {
            // A locked node cannot become claimed. For example, SetClaimed(true) while locked
            // shows only the locked root, so set Locked before calling this.
            _claimed = claimed && !_locked;
            _claimedRoot.SetActive(_claimed);
            _lockedRoot.SetActive(_locked);
            _availableRoot.SetActive(!_locked && !_claimed);
        }
    }
}
