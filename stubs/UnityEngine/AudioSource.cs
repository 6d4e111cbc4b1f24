// Stand-in for the Unity engine's AudioSource: no sound is made, but it keeps the time its clip
// has played. isPlaying is false while paused and once the clip's length has played.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private bool _playing;
        private bool _paused;
        private float _time;

        public bool isPlaying
        {
            get { return _playing && !_paused; }
        }

        public void Play()
        {
            _playing = clip is not null;
            _paused = false;
            _time = 0;
        }

        public void Pause()
        {
            _paused = true;
        }

        public void UnPause()
        {
            _paused = false;
        }

        public void Stop()
        {
            _playing = false;
            _paused = false;
        }

        internal void Advance(float seconds)
        {
            if (!isPlaying)
                return;
            _time += seconds;
            if (_time >= clip.length)
                _playing = false;
        }
    }
}
