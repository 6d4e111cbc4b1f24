// Stand-in for the Unity engine's AudioClip: a silent clip with a name and a length in seconds.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }
}
