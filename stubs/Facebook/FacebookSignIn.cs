// Stand-in for the Facebook sign-in: nothing goes over the network. Nobody is signed in until
// LogIn is asked; then the player is signed in at once, and the session is kept in PlayerPrefs.
using System;
using UnityEngine;

namespace Facebook
{
    public static class FacebookSignIn
    {
        private const string SessionKey = "facebook_session";

        public static bool IsLoggedIn
        {
            get { return PlayerPrefs.GetInt(SessionKey, 0) == 1; }
        }

        public static void LogIn(Action onLoggedIn)
        {
            PlayerPrefs.SetInt(SessionKey, 1);
            PlayerPrefs.Save();
            onLoggedIn();
        }
    }
}
