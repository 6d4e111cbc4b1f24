/*
 * Static hub of game-wide events. Publishers and subscribers in other classes reach the same
 * GameEvent instances through these fields, so neither side needs a reference to the other. The
 * static constructor runs Initialize before the first access to any member, so every field it
 * assigns exists before anyone subscribes or publishes. Events typed with GameEventArgs<T> carry a
 * payload (a Song, Note, TapCircle or LongTapItem); the others are published with
 * GameEventArgs.Empty.
 */
using Assets.Scripts.Utils.GameEvents;

namespace Assets.Scripts
{
    public static class MetagameEvents
    {
        static MetagameEvents()
        {
            Initialize();
        }

        /// <summary>
        /// Initialize is private and called only from the static constructor, so it runs once per
        /// application domain.
        /// </summary>
        private static void Initialize()
        {
            SongSelected = new GameEvent<GameEventArgs<Song>>();
            GameStarted = new GameEvent<GameEventArgs>();
            NoteGenerated = new GameEvent<GameEventArgs<Note>>();
            CircleTapped = new GameEvent<GameEventArgs<TapCircle>>();
            LongTapItemDown = new GameEvent<GameEventArgs<LongTapItem>>();
            LongTapItemBreak = new GameEvent<GameEventArgs<LongTapItem>>();
            LongTapItemUp = new GameEvent<GameEventArgs<LongTapItem>>();
            SongFinished = new GameEvent<GameEventArgs>();
            GameFinished = new GameEvent<GameEventArgs>();
            GameInterrupted = new GameEvent<GameEventArgs>();
            ScoresChanged = new GameEvent<GameEventArgs>();
            DifficultyPopupOpened = new GameEvent<GameEventArgs>();
            SongsViewOpened = new GameEvent<GameEventArgs>();
            MenuViewShowed = new GameEvent<GameEventArgs>();
        }

        /// <summary>
        /// SongSelected carries the chosen Song; SFXManager and SongsView both subscribe to it.
        /// </summary>
        public static GameEvent<GameEventArgs<Song>> SongSelected;
        public static GameEvent<GameEventArgs> GameStarted;
        public static GameEvent<GameEventArgs<Note>> NoteGenerated;
        public static GameEvent<GameEventArgs<TapCircle>> CircleTapped;
        public static GameEvent<GameEventArgs<LongTapItem>> LongTapItemDown;
        public static GameEvent<GameEventArgs<LongTapItem>> LongTapItemBreak;
        public static GameEvent<GameEventArgs<LongTapItem>> LongTapItemUp;
        public static GameEvent<GameEventArgs> SongFinished;
        public static GameEvent<GameEventArgs> GameFinished;
        public static GameEvent<GameEventArgs> GameInterrupted;
        public static GameEvent<GameEventArgs> ScoresChanged;
        public static GameEvent<GameEventArgs> DifficultyPopupOpened;
        public static GameEvent<GameEventArgs> SongsViewOpened;
        public static GameEvent<GameEventArgs> MenuViewShowed;
        public static GameEvent<GameEventArgs> ViewShowed;
    }
}
