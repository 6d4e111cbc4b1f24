/*
 * Drives the game's three audio channels from MetagameEvents: the song track, character voice
 * lines and background music. Handlers subscribed in Awake react to song selection, game start,
 * interruption and finish, and to the menu, song list and difficulty screens. The song coroutine
 * publishes SongFinished when playback ends. PauseSong and ResumeSong are called directly and
 * share _isPaused with that coroutine, so a pause is not taken for the end of the song.
 */
using System.Collections;
using Assets.Scripts.Utils;
using Assets.Scripts.Utils.GameEvents;
using UnityEngine;

namespace Assets.Scripts
{
    public class SFXManager : CommandMonoBehaviour
    {
        public float TimeOffset;
        public AudioSource SongsAudioSource;
        public AudioClip CurrentSong;
        public AudioSource VoicesAudioSource;
        public AudioClip[] TitleVoices;
        public AudioSource BackgroundMusicAudioSource;
        public AudioClip MainMenuMusic;
        public AudioClip WinViewMusic;
        public AudioClip LoseViewMusic;
        public AudioClip SongSelectViewMusic;
        public ScoresManager ScoresManager;
        
        private bool _isPaused;
        
        /// <summary>
        /// Voice lines come from the character held in CharacterSelectView.Character, read at the
        /// moment each event fires.
        /// </summary>
        private Character Character { get { return CharacterSelectView.Character; } }
        
        public void Awake()
        {
            // Several events get more than one handler here. For GameStarted, the handlers start
            // the song, play the character's start line and stop the background music.
            Subscribe<GameEventArgs>(MetagameEvents.GameStarted, _ => OnGameStarted());
            Subscribe<GameEventArgs>(MetagameEvents.GameInterrupted, _ => OnGameInterrupted());
            Subscribe<GameEventArgs<Song>>(MetagameEvents.SongSelected, a => OnSongSelected(a.Value));
            Subscribe<GameEventArgs>(MetagameEvents.DifficultyPopupOpened, _ => PlayVoice(Character.ChooseDifficulty));
            Subscribe<GameEventArgs>(MetagameEvents.SongsViewOpened, _ => PlayVoice(Character.ChooseSong));
            Subscribe<GameEventArgs>(MetagameEvents.MenuViewShowed, _ => PlayVoice(GameRandom.NextItem(TitleVoices)));
            Subscribe<GameEventArgs>(MetagameEvents.GameStarted, _ => PlayVoice(Character.SongStart));
            Subscribe<GameEventArgs>(MetagameEvents.GameFinished, _ => OnGameFinished());
            Subscribe<GameEventArgs>(MetagameEvents.MenuViewShowed, _ => PlayBackgroundMusic(MainMenuMusic));
            Subscribe<GameEventArgs>(MetagameEvents.SongsViewOpened, _ => PlayBackgroundMusic(SongSelectViewMusic));
            Subscribe<GameEventArgs>(MetagameEvents.GameStarted, _ => StopBackgroundMusic());
            // Both GameFinished handlers read ScoresManager state as it stands when the event
            // fires, so rank and best-score results must already be computed for the current game.
            Subscribe<GameEventArgs>(MetagameEvents.GameFinished, _ => PlayBackgroundMusic(ScoresManager.IsPassLevel() ? WinViewMusic : LoseViewMusic));
        }
        
        private void OnSongSelected(Song song)
        {
            CurrentSong = song.SongAudioClip;
        }

        private void OnGameStarted()
        {
            SongsAudioSource.clip = CurrentSong;
            StartCoroutine(StartSong());
        }

        private IEnumerator StartSong()
        {
            // TimeOffset delays the song after GameStarted; for example, 1.5 waits one and a half
            // seconds of scaled time before playback.
            yield return new WaitForSeconds(TimeOffset);
            
            SongsAudioSource.Play();
            // A paused AudioSource reports isPlaying as false, so _isPaused keeps the loop
            // waiting. The loop checks once per frame.
            while (SongsAudioSource.isPlaying || _isPaused)
            {
                yield return null;
            }

            MetagameEvents.SongFinished.Publish(GameEventArgs.Empty);
        }

        public void PauseSong()
        {
            _isPaused = true;
            SongsAudioSource.Pause();
        }

        public void ResumeSong()
        {
            SongsAudioSource.UnPause();
            _isPaused = false;
        }

        private void OnGameInterrupted()
        {
            _isPaused = false;
            // Stopping the coroutine before the song ends means SongFinished is not published for
            // an interrupted game.
            StopAllCoroutines();
            SongsAudioSource.Stop();
        }

        private void PlayVoice(AudioClip audioClip)
        {
            VoicesAudioSource.Stop();
            VoicesAudioSource.clip = audioClip;
            VoicesAudioSource.Play();
        }

        private void OnGameFinished()
        {
            // A new best score takes precedence over the pass or fail lines.
            if (ScoresManager.IsNewBestScores)
                PlayVoice(Character.HighScore);
            else if (ScoresManager.IsPassLevel())
                PlayVoice(Character.SongEndSuccess);
            else
                PlayVoice(Character.SongEndFail);
        }

        private void PlayBackgroundMusic(AudioClip audioClip)
        {
            // Asking for the clip that is already playing leaves it running, so reopening the menu
            // does not restart its music.
            if (BackgroundMusicAudioSource.clip != audioClip || !BackgroundMusicAudioSource.isPlaying)
            {
                BackgroundMusicAudioSource.Stop();
                BackgroundMusicAudioSource.clip = audioClip;
                BackgroundMusicAudioSource.Play();
            }
        }

        private void StopBackgroundMusic()
        {
            BackgroundMusicAudioSource.Stop();
        }
    }
}
