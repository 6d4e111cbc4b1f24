/*
 * Main menu screen. Showing it publishes MenuViewShowed, Play sends the player to character
 * selection or to login depending on login state, and the back key quits the application.
 */
using Assets.Scripts.Utils.GameEvents;
using UnityEngine;

namespace Assets.Scripts
{
    public class MenuView : ViewBase
    {
        public SettingsView SettingsView;
        public LoginView LoginView;
        public CharacterSelectView CharacterSelectView;
        public FacebookManager FacebookManager;

        protected override void OnShow()
        {
            MetagameEvents.MenuViewShowed.Publish(GameEventArgs.Empty);
        }

        public void Play()
        {
            // The cast gives both branches the common type ViewBase. A logged-in player goes
            // straight to CharacterSelectView.
            var view = FacebookManager.IsLoggedIn() ? (ViewBase)CharacterSelectView : LoginView;
            SwitchTo(view);
        }

        public void Redirect(string url)
        {
            Application.OpenURL(url);
        }

        public void OnSettingsClick()
        {
            // BackView is set before switching so that the settings screen's back action returns
            // here.
            SettingsView.BackView = this;
            SwitchTo(SettingsView);
        }

        protected override void OnBackKey()
        {
            Application.Quit();
            Debug.Log("quit");
        }
    }
}
