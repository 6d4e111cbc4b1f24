/*
 * Tool for recording note charts. After Start plays the song, each Space press is logged as a
 * Single note at the time since Start, and a press held longer than one second becomes a Long
 * note. Stop writes the list to a text file named after the clip.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts
{
    public class RhythmReader : MonoBehaviourBase
    {
        private float _startTime;
        private List<Note> _notes;
        
        public AudioSource AudioSource;
        private float _keyDownTime;

        public void Awake()
        {
            _notes = new List<Note>();
        }
        
        public void OnGUI()
        {
            GUILayout.BeginVertical();
            if (GUILayout.Button("Start"))
            {
                AudioSource.Play();
                _startTime = Time.time;
            }

            if (GUILayout.Button("Stop"))
            {
                SaveTaps();
            }
            GUILayout.EndVertical();
        }

        public void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                AddSimpleTap();
                _keyDownTime = Time.time;
            }

            // Example: Start at 10.0 and a press at 12.0 give a Single note at 2.0. Releasing at
            // 13.5 is 1.5 seconds after the press, so the note is converted.
            if (Input.GetKeyUp(KeyCode.Space) && Time.time - _keyDownTime > 1)
            {
                AddLongTap();
            }
        }

        private void AddSimpleTap()
        {
            var note = new Note(NoteType.Single, Time.time - _startTime);
            _notes.Add(note);
        }

        private void AddLongTap()
        {
            // The last note is the Single added on key down. It is swapped for a Long note with
            // the same start and a duration running to the release.
            var lastSimpleNote = _notes.Last();
            _notes.Remove(lastSimpleNote);
            _notes.Add(new Note(NoteType.Long, lastSimpleNote.Time) { Duration = Time.time - _startTime - lastSimpleNote.Time });
        }

        private void SaveTaps()
        {
            var fileName = @"D:\" + AudioSource.clip.name + ".txt";
            // Each note becomes one line through Note.ToString, and File.WriteAllLines overwrites
            // any existing file of that name.
            File.WriteAllLines(fileName, _notes.Select(a => a.ToString()).ToArray());
        }
    }
}
