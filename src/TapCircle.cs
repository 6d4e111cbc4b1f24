using Assets.Scripts.Utils;
using Assets.Scripts.Utils.GameEvents;
using UnityEngine.EventSystems;

namespace Assets.Scripts
{
    /// <summary>
    /// A single note falling down a strip; GameView judges the tap that CircleTapped reports.
    /// </summary>
    public class TapCircle : MonoBehaviourBase, IPointerDownHandler
    {
        public void OnPointerDown(PointerEventData eventData)
        {
            MetagameEvents.CircleTapped.Publish(new GameEventArgs<TapCircle>(this));
        }

        /// <summary>
        /// Takes the judged circle off the field, hit or missed.
        /// </summary>
        public void Activate(bool isHit)
        {
            Destroy(gameObject);
        }
    }
}
