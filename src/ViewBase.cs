using Assets.Scripts.Utils.GameEvents;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// A screen of the game. One view is shown at a time; SwitchTo hides this one and shows the next.
    /// </summary>
    public class ViewBase : CommandMonoBehaviour
    {
        private void Awake()
        {
            OnAwake();
        }

        private void OnEnable()
        {
            OnShow();
        }

        public virtual void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
                OnBackKey();
        }

        protected virtual void OnAwake()
        {
        }

        /// <summary>
        /// Runs each time the view is shown.
        /// </summary>
        protected virtual void OnShow()
        {
        }

        protected virtual void OnBackKey()
        {
        }

        protected void SwitchTo(ViewBase view)
        {
            gameObject.SetActive(false);
            view.gameObject.SetActive(true);
        }
    }
}
