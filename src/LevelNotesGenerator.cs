/*
 * Turns the selected song's notes text into Note objects and publishes them one by one on timers.
 * SongSelected stores the asset. StartLevel parses it and schedules the first spawn at that note's
 * time, and each spawn schedules the next from the gap between consecutive times. GameInterrupted
 * cancels the pending spawn.
 */
using System.Collections.Generic;
using Assets.Scripts.Utils;
using Assets.Scripts.Utils.GameEvents;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts
{
    public class LevelNotesGenerator : CommandMonoBehaviour
    {
        /// <summary>
        /// Index of the next note to publish.
        /// </summary>
        private int _index;

        public TextAsset NotesAsset;
        private readonly List<Note> _notes = new List<Note>();

        public void Awake()
        {
            Subscribe<GameEventArgs<Song>>(MetagameEvents.SongSelected, a => OnSongSelected(a.Value));
            Subscribe<GameEventArgs>(MetagameEvents.GameInterrupted, ((args) => CancelSpawn(args)));
        }

        private void OnSongSelected(Song song)
        {
            NotesAsset = song.Notes;
        }

        public void StartLevel()
        {
            LoadLevel();
            _index = 0;
            // _notes[0] is read here, so StartLevel needs at least one parsed note.
            Invoke(() => SpawnTapCircle(), _notes[_index].Time);
        }

        private void LoadLevel()
        {
            _notes.Clear();
            // Lines are expected to look like "Single <time>" or "Long <time> <duration>"; any
            // other first word is skipped. Splitting on both \n and \r with empty entries removed
            // also handles CRLF files.
            string[] lines = NotesAsset.text.Split(new[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < lines.Length; i++)
            {
                string[] words = lines[i].Split(new[] { ' ' });

                if (words[0] == "Single")
                {
                    // float.Parse follows the current culture's decimal separator.
                    var time = float.Parse(words[1]);

                    var noteType = GetNextNoteType();
                    var note = new Note(noteType, time);

                    // Double notes take two lines, chosen from 1 to 3 by GameRandom.Take.
                    int tappersNumber = noteType == NoteType.Single ? 1 : 2;
                    var availableTappers = new List<int> {1, 2, 3};

                    note.Lines.AddRange(GameRandom.Take(availableTappers, tappersNumber));
                    _notes.Add(note);
                }

                if (words[0] == "Long")
                {
                    var time = float.Parse(words[1]);
                    var duration = float.Parse(words[2]);

                    var note = new Note(NoteType.Long, time);
                    // Random.Range with int arguments excludes the upper bound, so the line is 1,
                    // 2 or 3.
                    note.Lines.Add(Random.Range(1, 4));
                    note.Duration = duration;
                    _notes.Add(note);
                }
            }
        }

        private NoteType GetNextNoteType()
        {
            // A draw from 0 to 99 gives Double only for 0, 1 or 2, which is 3 in 100.
            if (Random.Range(0, 100) < 3)
                return NoteType.Double;

            return NoteType.Single;
        }

        private void SpawnTapCircle()
        {
            MetagameEvents.NoteGenerated.Publish(new GameEventArgs<Note>(_notes[_index]));

            _index++;
            if (_index < _notes.Count)
            {
                // Delays are differences between times, so lines must be in ascending time order.
                // For example, times 2.0 and 3.5 put the second spawn 1.5 s after the first.
                Invoke(() => SpawnTapCircle(), _notes[_index].Time - _notes[_index - 1].Time);
            }
        }

        private void CancelSpawn(GameEventArgs args)
        {
            CancelInvoke(() => SpawnTapCircle());
        }
    }
}
