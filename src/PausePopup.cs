/*
 * Pause dialog that reports the player's choice through the callback passed to Show: true for
 * resume, false for going back to the songs list.
 */
using System;
using Assets.Scripts.Utils;

namespace Assets.Scripts
{
    public class PausePopup : MonoBehaviourBase
    {
        private Action<bool> _confirmCallback;
        
        public void Show(Action<bool> confirmCallback)
        {
            // Each Show replaces the callback, so only the latest caller is notified.
            _confirmCallback = confirmCallback;
            gameObject.SetActive(true);
        }

        public void OnResumeSelected()
        {
            gameObject.SetActive(false);
            // Show must have run first; otherwise _confirmCallback is null here.
            _confirmCallback(true);
        }

        public void OnSongsSelected()
        {
            gameObject.SetActive(false);
            _confirmCallback(false);
        }
    }
}
