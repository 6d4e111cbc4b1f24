// Stand-in for the Unity engine's Input: the keys pressed and released in this frame.
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.KeysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return Engine.KeysUp.Contains(key);
        }
    }
}
