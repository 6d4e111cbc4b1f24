/*
 * Shows a popup with a song's title, artist and duration, copied from that song's text components,
 * and publishes an opened event. When a difficulty is picked, it hides itself and passes that
 * difficulty to the callback given to Show.
 */
using System;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class DifficultyPopup : MonoBehaviourBase
    {
        /// <summary>
        /// Replaced on every Show call, and the selection handlers invoke it, so Show must run
        /// first.
        /// </summary>
        private Action<Difficulty> _confirmCallback;

        public Text Title;
        public Text Artist;
        public Text Duration;

        public void Show(Song song, Action<Difficulty> confirmCallback)
        {
            _confirmCallback = confirmCallback;

            Title.text = song.NameTextComponent.text;
            Artist.text = song.ArtistTextComponent.text;
            Duration.text = song.DurationTextComponent.text;

            gameObject.SetActive(true);
            MetagameEvents.DifficultyPopupOpened.Publish(GameEvents.GameEventArgs.Empty);
        }

        public void OnEasySelected()
        {
            // Hiding comes first, so the popup is already inactive when the callback runs.
            Hide();
            _confirmCallback(Difficulty.Easy);
        }

        public void OnMediumSelected()
        {
            Hide();
            _confirmCallback(Difficulty.Medium);
        }

        public void OnHardSelected()
        {
            Hide();
            _confirmCallback(Difficulty.Hard);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
