/*
 * Handles input for one long-hold note. The first pointer down is checked against FirstCircle and
 * the following pointer up against LastCircle, and each publishes a Down, Up or Break event that
 * GameView grades. The active strip is shown while the note is held. After MarkAsDestroyed, no
 * further events are published.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Assets.Scripts.Utils;
using Assets.Scripts.Utils.GameEvents;

namespace Assets.Scripts
{
    public class LongTapItem : MonoBehaviourBase, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Set on the first press and never cleared, so each item accepts only one press.
        /// </summary>
        private bool _isTapped;
        private bool _isDestroyed;

        public RectTransform LongTapItemContainer;
        public RectTransform FirstCircle;
        public Transform FirstPivot;
        public RectTransform LastCircle;
        public Transform LastPivot;

        public GameObject InactiveStrip;
        public GameObject ActiveStrip;

        public void Awake()
        {
            SetStrip(isActive: false);
        }

        private void SetStrip(bool isActive)
        {
            InactiveStrip.SetActive(!isActive);
            ActiveStrip.SetActive(isActive);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (_isDestroyed)
            {
                return;
            }

            if (!_isTapped)
            {
                _isTapped = true;
                // A press outside the head circle breaks the note immediately, and the strip stays
                // inactive.
                if (RectTransformUtility.RectangleContainsScreenPoint(FirstCircle, eventData.position))
                {
                    SetStrip(true);
                    MetagameEvents.LongTapItemDown.Publish(new GameEventArgs<LongTapItem>(this));
                }
                else
                {
                    MetagameEvents.LongTapItemBreak.Publish(new GameEventArgs<LongTapItem>(this));
                }
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (_isDestroyed)
            {
                return;
            }

            // A release only counts after a press. Inside LastCircle it is graded; anywhere else
            // it breaks the note.
            if (_isTapped)
            {
                SetStrip(false);
                if (RectTransformUtility.RectangleContainsScreenPoint(LastCircle, eventData.position))
                {
                    MetagameEvents.LongTapItemUp.Publish(new GameEventArgs<LongTapItem>(this));
                }
                else
                {
                    MetagameEvents.LongTapItemBreak.Publish(new GameEventArgs<LongTapItem>(this));
                }
            }
        }

        public void SetHeight(float height)
        {
            // Only the height changes; the width is kept.
            LongTapItemContainer.sizeDelta = new Vector2(LongTapItemContainer.sizeDelta.x, height);
        }

        public void MarkAsDestroyed()
        {
            _isDestroyed = true;
        }
    }
}
