/*
 * Settings menu that links to the audio and tutorial screens. Back returns to BackView, which the
 * calling screen sets before switching here.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class SettingsView : ViewBase
    {
        public AudioSettingsView AudioSettingsView;
        public TutorialView TutorialView;
        public ViewBase BackView;

        public void OnBackClick()
        {
            SwitchTo(BackView);
        }
        
        public void OnAudioClick()
        {
            SwitchTo(AudioSettingsView);
        }

        public void OnTutorialClick()
        {
            SwitchTo(TutorialView);
        }

        /// <summary>
        /// The hardware back key behaves like the back button.
        /// </summary>
        protected override void OnBackKey()
        {
            OnBackClick();
        }
    }
}
