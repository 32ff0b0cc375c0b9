/*
 * Makes a UI element follow the pointer every frame: Update passes the mouse position to
 * MoveToEventPosition, which projects it onto the parent rectangle's plane and sets the element's
 * world position. In delta mode, the first projected point after SetStartPosition becomes an
 * anchor. Later points move the element by their offset from that anchor, added to the start
 * position. Rect transforms are cached on first use, and the camera falls back to Camera.main when
 * none is given or cached.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Lorrorio.UI {
    public class UIDragFollowInput : UIBehaviour

    {
        
        private RectTransform _rectTransform;
        private RectTransform _parentRect;
        private Camera _camera;
        /// <summary>
        /// When true, positions are relative to the anchor and start position rather than absolute.
        /// </summary>
        private bool m_bMoveOnlyDelta = false;
        private Vector3 m_vStartPosition = Vector3.zero;
        /// <summary>
        /// Null means no anchor yet, so the next delta-mode move records one and stays at the start
        /// position.
        /// </summary>
        private Vector3? m_vInitialDragPosition;

        /// <summary>
        /// Clearing the anchor makes the next move re-anchor at wherever the pointer is then.
        /// </summary>
        public void SetStartPosition(Vector3 vPosition) {
            m_vStartPosition = vPosition;
            m_vInitialDragPosition = null;
        }

        public void SetMoveOnlyDelta(bool bEnabled) {
            m_bMoveOnlyDelta = bEnabled;
        }

        public void MoveToEventPosition(Vector3 inputPosition , Camera inputCamera = null)
        {
            // The parent is read only once here, so moving the element under a new parent later
            // keeps projecting onto the old one.
            if (_rectTransform == null || _parentRect == null)
            {
                _rectTransform = transform as RectTransform;
                _parentRect = transform.parent as RectTransform;
            }

            // A camera passed here is kept and reused by later calls, including Update's, which
            // passes none.
            if (inputCamera!=null)
            {
                _camera = inputCamera;
            }

            if (_camera == null)
            {
                _camera = Camera.main;
            }

            Vector3 globalMousePos;

            // If the screen point cannot be projected onto the parent's plane, the element keeps
            // its current position.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(_parentRect, inputPosition, _camera, out globalMousePos))
            {
                Vector3 vNewMousePosition = globalMousePos;

                if(m_bMoveOnlyDelta) {
                    vNewMousePosition = MoveOnlyDelta(vNewMousePosition);
                }

                _rectTransform.position = vNewMousePosition;
            }
        }

        private Vector3 MoveOnlyDelta(Vector3 vNewPos) {
            Vector3 vDeltaPos;

            if(m_vInitialDragPosition.HasValue) {
                vDeltaPos = vNewPos - m_vInitialDragPosition.Value;
            }
            else {
                // The anchor is cleared only by SetStartPosition, so it carries over until a new
                // start position is set.
                m_vInitialDragPosition = vNewPos;
                vDeltaPos = Vector3.zero;
            }

            // Example: start (100,50,0), anchor (10,10,0), new point (25,5,0) gives delta
            // (15,-5,0) and target (115,45,0).
            Vector3 vRealTargetPosition = m_vStartPosition + vDeltaPos;

            return vRealTargetPosition;
        }

        private Vector3 ClamPositionInsideParent(Vector3 vTargetPosition) {
            Vector3 vRealPosition = vTargetPosition;
            float fTargetPosMinX = vTargetPosition.x - _rectTransform.rect.width * _rectTransform.pivot.x;
            float fMagicNumber = -30f;

            fTargetPosMinX += fMagicNumber;

            if (fTargetPosMinX < _parentRect.rect.xMin) {
                vRealPosition.x = _parentRect.rect.xMin + _rectTransform.rect.width * _rectTransform.pivot.x - fMagicNumber;

            }

            return vTargetPosition;
        }
        /// <summary>
        /// Runs every frame whether or not a drag is in progress.
        /// </summary>
        void Update()
        {
            MoveToEventPosition(Input.mousePosition);
        }
    }

}
