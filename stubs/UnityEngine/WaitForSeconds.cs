// Stand-in for the Unity engine's WaitForSeconds: a coroutine waits that much scaled time.
namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }
}
