using System;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test plays the start program's scene from empty PlayerPrefs, with its commands.
    /// </summary>
    public abstract class GameTest
    {
        protected readonly Scene Scene;

        protected GameTest(bool rhythmRecorder = false)
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt"));
            Scene = new Scene(rhythmRecorder);
        }

        protected void Run(params string[] lines)
        {
            foreach (var line in lines)
            {
                Scene.Run(line);
            }
        }

        protected T Get<T>(string name) where T : class
        {
            return Scene.Find(name)?.GetComponent<T>();
        }

        protected string Text(string name)
        {
            return Get<Text>(name).text;
        }

        protected bool Shown(string name)
        {
            return Scene.Find(name) != null;
        }

        protected string Playing(string source)
        {
            var audio = Get<AudioSource>(source);
            return audio.isPlaying ? audio.clip.name : null;
        }

        protected void ToSongs(string character = "Mia")
        {
            Run("wait 4.1", "click MenuView.Play", "click LoginView.LoginAsGuest", "click CharacterSelectView.SelectCharacter " + character);
        }

        /// <summary>
        /// Starts a round; at Medium the chart's notes reach the tap strip 2 s after their time.
        /// </summary>
        protected void StartRound(string song = "Sunrise", string difficulty = "Medium")
        {
            ToSongs();
            Run("click " + song + ".OnSelect", "click DifficultyPopup.On" + difficulty + "Selected");
        }

        /// <summary>
        /// Taps every strip: a tap on an empty strip does nothing.
        /// </summary>
        protected void TapAll()
        {
            Run("tap 1", "tap 2", "tap 3");
        }

        protected GameObject[] Notes()
        {
            return Enumerable.Range(1, 3).SelectMany(i => Engine.Children(Scene.Find("Strip" + i))).ToArray();
        }

        /// <summary>
        /// Puts the lowest single or double note that far above the tap strip and taps it.
        /// </summary>
        protected void TapLowestCircleAt(float distance)
        {
            var circle = Notes().Where(n => n.GetComponent<TapCircle>() != null).OrderBy(n => n.transform.position.y).First();
            circle.transform.position = new Vector3(circle.transform.position.x, TapStripY + distance);
            Run("tap " + StripOf(circle));
        }

        protected static int StripOf(GameObject note)
        {
            return int.Parse(note.transform.parent.name.Substring("Strip".Length));
        }

        protected float TapStripY
        {
            get { return Scene.Find("TapStrip").transform.position.y; }
        }
    }
}
