/*
 * Lets the player exile a card by dragging it onto a trash-can drop zone, then asks for
 * confirmation in a popup. Hover events shrink or restore the card view and record which card is
 * over the zone. On drop, a coroutine waits on the popup until the confirm button, the cancel
 * button or Escape completes the approval. If the player confirms, the card is moved to exile
 * while the current player and board are locked.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using Lorrorio.UI;
using PRIDEREN.View;
using PRIDEREN.Data;

namespace PRIDEREN.Controller
{
    public class ExileController : MonoBehaviour
    {
        [SerializeField]
        UIDropZone _dropZone;

        [SerializeField]
        GameObject _confirmationPopup;

        /// <summary>
        /// The card currently hovering over the zone. The drop handler works on this reference, not
        /// on the dropped object it is given.
        /// </summary>
        UGUICardView _cardView;

        bool _approvedExiled;
        bool _approvalStateCompleted;
        bool _droppedInZone;
        bool _isShowingPopup;

        public bool IsShowingPopup { get { return _isShowingPopup; } }

        public void Start()
        {
            if (_dropZone != null)
            {
                _dropZone.OnItemHoverEnterEvent.AddListener(OnItemHoverEnter);
                _dropZone.OnItemHoverExitEvent.AddListener(OnItemHoverExit);
                _dropZone.OnItemDropEvent.AddListener(OnItemDropped);

                _dropZone.gameObject.SetActive(false);
            }

            if (_confirmationPopup != null)
            {
                _confirmationPopup.SetActive(false);
            }
        }

        public void OnDestroy()
        {
            if (_dropZone != null)
            {
                _dropZone.OnItemHoverEnterEvent.RemoveListener(OnItemHoverEnter);
                _dropZone.OnItemHoverExitEvent.RemoveListener(OnItemHoverExit);
                _dropZone.OnItemDropEvent.RemoveListener(OnItemDropped);
            }
        }

        public void OnCancelButtonClicked()
        {
            _approvalStateCompleted = true;
            _approvedExiled = false;
        }

        public void OnConfirmedButtonClicked()
        {
            _approvalStateCompleted = true;
            _approvedExiled = true;
        }

        public bool ApprovedExile
        {
            set { _approvedExiled = value; }
            get { return _approvedExiled; }
        }

        /// <summary>
        /// In a tutorial encounter without the ExileInTutorial special rule, the zone is always
        /// hidden, whatever value is requested.
        /// </summary>
        public void SetTrashCanVisibility(bool value)
        {
            if (ApplicationContextProxy.Encounter != null
                && ApplicationContextProxy.Encounter.IsTutorial
                && ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.ExileInTutorial) == null)
            {
                value = false;
            }

            if(_dropZone != null)
            {
                _dropZone.gameObject.SetActive(value);
            }
        }

        /// <summary>
        /// Showing the popup resets both approval flags, so a new approval starts out undecided and
        /// unapproved. This reset only happens when a popup object is assigned.
        /// </summary>
        public void SetConfirmationPopupVisibility(bool value)
        {
            _isShowingPopup = value;
            if (_confirmationPopup != null)
            {
                _confirmationPopup.gameObject.SetActive(value);

                if (value)
                {
                    _approvalStateCompleted = false;
                    _approvedExiled = false;
                }
            }
        }

        public bool DroppedInZone
        {
            set { _droppedInZone = value; }
            get { return _droppedInZone; }
        }

        /// <summary>
        /// Requires the serialized drop zone; unlike the other members, there is no null check
        /// here.
        /// </summary>
        public Transform DropZoneTransform
        {
            get { return _dropZone.transform; }
        }

        /// <summary>
        /// Marks the card as over the zone and starts shrinking its view from full to zero scale.
        /// OnItemHoverExit runs the reverse animation and forgets the card.
        /// </summary>
        public void OnItemHoverEnter(GameObject item)
        {
            _droppedInZone = true;
            _cardView = item.GetComponent<UGUICardView>();
            if (_cardView != null)
            {
                StartCoroutine(_cardView.AnimateScaleChange(Vector3.one, Vector3.zero, 0.2f));
            }
        }

        public void OnItemHoverExit()
        {
            _droppedInZone = false;

            if (_cardView != null)
            {
                StartCoroutine(_cardView.AnimateScaleChange(Vector3.zero, Vector3.one, 0.2f));
            }
            _cardView = null;
        }

        public void OnItemDropped(GameObject item)
        {
            StartCoroutine(DoItemDropped());
        }

        /// <summary>
        /// Does nothing unless a hovered card was recorded. The card mask is hidden for the whole
        /// approval and restored afterwards, whether or not the exile was approved.
        /// </summary>
        public IEnumerator DoItemDropped()
        {
            if (_cardView != null)
            {
                _cardView.SetMaskOpacity(0);

                yield return StartCoroutine(DoExileApproval());
                
                if (ApprovedExile)
                {
                    // Locks belong to the current player's controllers, while the move itself runs
                    // on the card owner's CardController. Unlocking follows the move, so input
                    // stays blocked until the exile animation ends.
                    PlayerController playerController = GameController.Instance.GetCurrentPlayerController();
                    playerController.Lock();
                    playerController.BoardController.Lock();
                    yield return StartCoroutine(_cardView.Card.Owner.CardController.DoMoveCardToExile(_cardView.Card, null, true, true));
                    playerController.Unlock();
                    playerController.BoardController.Unlock();
                }

                // Forces an immediate view refresh and resets the card's scale, which the hover
                // animation may have left at zero.
                _cardView.Card.Owner.CardController.UpdateView(true);
                _cardView.transform.localScale = Vector3.one;
                _cardView.SetMaskOpacity(1);
                _cardView = null;
            }
        }

        /// <summary>
        /// Polls once per frame until a button or Escape sets _approvalStateCompleted, then hides
        /// the popup, which leaves _approvedExiled as the result.
        /// </summary>
        public IEnumerator DoExileApproval()
        {
            SetConfirmationPopupVisibility(true);

            while (!_approvalStateCompleted)
            {
                yield return null;
            }

            SetConfirmationPopupVisibility(false);
        }

        void Update()
        {
            // Escape counts as cancel, but only while the popup is showing.
            if (_isShowingPopup && Input.GetKeyDown(KeyCode.Escape))
            {
                OnCancelButtonClicked();
            }
        }
    }

}
