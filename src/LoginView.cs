/*
 * Login screen. Facebook login moves to character selection only when its callback runs, guest
 * login moves there at once, and back returns to the menu.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class LoginView : ViewBase
    {
		public MenuView MenuView;
		public CharacterSelectView CharacterSelectView;
		public FacebookManager FacebookManager;

        public void LoginFromFacebook()
        {
            FacebookManager.Login(() => SwitchTo(CharacterSelectView));
        }

		public void LoginAsGuest ()
		{
			SwitchTo (CharacterSelectView);
		}

		public void GoBack ()
		{
			SwitchTo (MenuView);
		}

        protected override void OnBackKey()
        {
            GoBack();
        }
    }
}
