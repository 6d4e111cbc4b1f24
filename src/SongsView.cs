/*
 * Song list screen. It filters songs by search text and opens the difficulty popup for a selected
 * song. It stores the chosen song and difficulty in static fields before switching to the game
 * view, then writes the finished game's score and rank back to that song. Back closes the popup
 * first if it is open.
 */
using Assets.Scripts.Utils;
using Assets.Scripts.Utils.GameEvents;
using UnityEngine;

namespace Assets.Scripts
{
    public class SongsView : ViewBase
    {
        public static Song SelectedSong;
        public static Difficulty SelectedDifficulty;
        public GameView GameView;
        public DifficultyPopup DifficultyPopup;
        public ScoresManager ScoresManager;
        public CharacterSelectView CharacterSelectView;
        public ShopView ShopView;
        public GalleryView GalleryView;
        public SettingsView SettingsView;
        public Song[] Songs;
        public Transform SongsHoster;
        public UnityEngine.UI.InputField InputField;
        private float _songsHosterDefaultY;

        protected override void OnAwake()
        {
            Subscribe<GameEventArgs<Song>>(MetagameEvents.SongSelected, a => OnSongSelected(a.Value));
            Subscribe<GameEventArgs>(MetagameEvents.GameFinished, _ => OnGameFinished());

            // The list container's starting Y is recorded so that filtering can scroll it back to
            // the top.
            _songsHosterDefaultY = SongsHoster.localPosition.y;
            DifficultyPopup.Hide();
        }

        protected override void OnShow()
        {
            InputField.text = string.Empty;
            FilterSongs(string.Empty);
            MetagameEvents.SongsViewOpened.Publish(GameEventArgs.Empty);
        }

        private void OnSongSelected(Song song)
        {
            // The lambda captures this song and runs when the popup reports a difficulty. Only
            // then are the selection fields set and the game view opened.
            DifficultyPopup.Show(song, difficulty =>
            {
                SelectedSong = song;
                SelectedDifficulty = difficulty;
                song.UpdateLastDifficulty(difficulty);
                SwitchTo(GameView);
            });
        }

        private void OnGameFinished()
        {
            // Needs a song chosen earlier through the popup callback; otherwise SelectedSong is
            // null.
            SelectedSong.UpdateScores(ScoresManager.Scores, ScoresManager.Rank, SelectedDifficulty);
        }

        public void FilterSongs(string searchString)
        {
            foreach (var song in Songs)
            {
                // Songs that do not match are deactivated rather than removed, so clearing the
                // search brings them back.
                song.gameObject.SetActive(song.ContainsString(searchString));
            }
            SongsHoster.SetLocalY(_songsHosterDefaultY);
        }

        public void OnSearchButtonClick()
        {
            InputField.ActivateInputField();
        }

        public void GoBack()
        {
            SwitchTo(CharacterSelectView);
        }

        public void GoToShopView()
        {
            SwitchTo(ShopView);
        }

        public void GoToGalleryView()
        {
            SwitchTo(GalleryView);
        }

        public void GoToSettingsView()
        {
            SettingsView.BackView = this;
            SwitchTo(SettingsView);
        }

        protected override void OnBackKey()
        {
            if (DifficultyPopup.gameObject.activeSelf)
                DifficultyPopup.gameObject.SetActive(false);
            else
                GoBack();
        }
    }
}
