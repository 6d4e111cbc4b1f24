using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// A playable character: its name, icon, result poses and voice lines.
    /// </summary>
    public class Character : MonoBehaviour
    {
        public string Name;
        public Sprite GameIcon;
        public GameObject GameOverImage;
        public GameObject GameWinImage;
        public AudioClip ChooseDifficulty;
        public AudioClip ChooseSong;
        public AudioClip SongStart;
        public AudioClip HighScore;
        public AudioClip SongEndSuccess;
        public AudioClip SongEndFail;
    }
}
