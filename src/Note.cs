/*
 * Plain data for one note. Type and start time are fixed at construction. Lines holds 1-based
 * strip numbers filled in afterwards, and Duration is set for long notes.
 */
using System.Collections.Generic;

namespace Assets.Scripts
{
    public class Note
    {
        public NoteType Type { get; private set; }
        public float Time { get; private set; }
        public List<int> Lines { get; private set; }
        public float Duration { get; set; }

        public Note(NoteType type, float time)
        {
            Type = type;
            Time = time;
            Lines = new List<int>();
        }

        public override string ToString()
        {
            // Non-long notes print 0 for the duration, for example "Single 2.5 0".
            return string.Format("{0} {1} {2}", Type, Time, Type == NoteType.Long ? Duration : 0);
        }
    }
}
