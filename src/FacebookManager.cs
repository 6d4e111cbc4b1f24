using System;
using Facebook;
using UnityEngine;

namespace Assets.Scripts
{
    public class FacebookManager : MonoBehaviour
    {
        public bool IsLoggedIn()
        {
            return FacebookSignIn.IsLoggedIn;
        }

        /// <summary>
        /// Calls back once the player is signed in.
        /// </summary>
        public void Login(Action onLoggedIn)
        {
            FacebookSignIn.LogIn(onLoggedIn);
        }
    }
}
