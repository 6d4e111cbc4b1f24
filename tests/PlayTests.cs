/*
 * Plays the game end to end through GameTest.Run commands. Waits advance time, clicks call a
 * view's method with optional arguments, and keys, taps, presses and releases act on strips 1 to
 * 3. Each test then checks what is shown, a label's text, the clip a named AudioSource plays, or
 * what reached PlayerPrefs. Many waits lean on ToSongs waiting 4.1 s for the splash and on Medium
 * notes reaching the tap strip 2 s after their chart time, so changing either shifts the timings
 * below.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One short test for each thing a player does, played from the start program's commands.
    /// </summary>
    public class PlayTests : GameTest
    {
        [Fact]
        public void SplashFadesFourImagesInTurnThenOpensTheMenu()
        {
            // These are exact float compares: at 0.25 s the first image is half way through its
            // fade, at 1.25 s it has given way to the second, and by 4.05 s the menu has replaced
            // the splash, so changing the fade's length or curve breaks them.
            Run("wait 0.25");
            Assert.Equal(0.5f, Get<CanvasGroup>("SplashImage1").alpha);
            Run("wait 1");
            Assert.False(Shown("SplashImage1"));
            Assert.True(Shown("SplashImage2"));
            Run("wait 2.8");
            Assert.True(Shown("MenuView"));
            Assert.False(Shown("SplashView"));
        }

        [Fact]
        public void MenuPlaysItsSoundsAndLeadsOn()
        {
            Run("wait 4.1");
            Assert.StartsWith("TitleVoice", Playing("VoiceAudio"));
            Assert.Equal("MenuMusic", Playing("MusicAudio"));
            // Redirect reports the link by writing "open <url>" to the console, so the output is
            // caught in a StringWriter and the console is put back before asserting.
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            Run("click MenuView.Redirect https://example.org/more");
            Console.SetOut(console);
            Assert.Contains("open https://example.org/more", output.ToString());
            Run("click MenuView.OnSettingsClick");
            Assert.True(Shown("SettingsView"));
            Run("click SettingsView.OnBackClick", "click MenuView.Play");
            Assert.True(Shown("LoginView"));
            // GoBack from login returns to the menu, where Escape ends the program.
            Run("click LoginView.GoBack", "key Escape");
            Assert.True(Engine.HasQuit);
        }

        [Fact]
        public void LoginAsGuestOrWithFacebookLeadsToCharacterSelect()
        {
            Run("wait 4.1", "click MenuView.Play", "click LoginView.LoginAsGuest");
            Assert.True(Shown("CharacterSelectView"));
            Run("key Escape", "click MenuView.Play", "key Escape");
            Assert.True(Shown("MenuView"));
            Run("click MenuView.Play", "click LoginView.LoginFromFacebook");
            Assert.True(Shown("CharacterSelectView"));
            // After one login, Play skips the login view and goes straight to character select.
            Run("click CharacterSelectView.GoBack", "click MenuView.Play");
            Assert.True(Shown("CharacterSelectView"));
        }

        [Fact]
        public void ChosenCharacterIsUsedFromThenOn()
        {
            ToSongs("Leo");
            Assert.True(Shown("SongsView"));
            // Voice clip names start with the chosen character, here Leo, and the round's icon
            // follows the same choice.
            Assert.Equal("LeoChooseSong", Playing("VoiceAudio"));
            Run("click Sunrise.OnSelect", "click DifficultyPopup.OnMediumSelected");
            Assert.Equal("LeoIcon", Get<Image>("CharacterIcon").sprite.name);
        }

        [Fact]
        public void SongsListLocksASongAndBackClosesThePopupFirst()
        {
            ToSongs();
            Assert.False(Get<Button>("ThunderStep").interactable);
            Run("click ThunderStep.OnSelect");
            Assert.False(Shown("DifficultyPopup"));
            // With the popup open, the first Escape only closes it and keeps the songs list; the
            // second Escape leaves the list.
            Run("click Sunrise.OnSelect", "key Escape");
            Assert.True(Shown("SongsView"));
            Assert.False(Shown("DifficultyPopup"));
            Run("key Escape");
            Assert.True(Shown("CharacterSelectView"));
        }

        [Fact]
        public void DifficultyPopupShowsTheSongAndItsChoiceStartsTheRound()
        {
            ToSongs();
            Run("click NightDrive.OnSelect");
            var popup = Get<DifficultyPopup>("DifficultyPopup");
            Assert.Equal(new[] { "Night Drive", "The Long Notes", "0:12" }, new[] { popup.Title.text, popup.Artist.text, popup.Duration.text });
            Run("click DifficultyPopup.OnHardSelected");
            Assert.True(Shown("GameView"));
            // The choice is kept in the static SongsView.SelectedDifficulty and in PlayerPrefs
            // under the song's display title, space included, plus "_last_difficulty".
            Assert.Equal(Difficulty.Hard, SongsView.SelectedDifficulty);
            Assert.Equal("Hard", PlayerPrefs.GetString("Night Drive_last_difficulty", ""));
        }

        [Fact]
        public void RoundJudgesATapAndUnhitNotesLeaveTheField()
        {
            StartRound();
            // After 3 s the lowest note sits exactly on the tap strip and another waits 500 units
            // above it; these exact compares hold only while note speed and timing stay as they
            // are.
            Run("wait 3");
            var note = Notes().OrderBy(n => n.transform.position.y).First();
            var unhit = Notes().First(n => n.transform.position.y == TapStripY + 500);
            Assert.Equal(TapStripY, note.transform.position.y);
            Run("tap " + StripOf(note));
            Assert.Equal("100", Text("Scores"));
            Assert.True(Shown("PerfectEffect"));
            Run("wait 1.5");
            // 1.5 s later the note above has passed the strip unhit and been destroyed; the ==
            // null compare relies on a destroyed object comparing equal to null, as Unity objects
            // do.
            Assert.True(unhit == null);
        }

        [Fact]
        public void LongNoteIsPressedHeldAndReleased()
        {
            StartRound();
            // The chart's only long note reaches the strip at 6 s: the press scores 100 and lights
            // its active strip, and releasing after a 1.5 s hold adds another 100.
            Run("wait 6");
            var note = Notes().Single(n => n.GetComponent<LongTapItem>() != null);
            Run("press " + StripOf(note));
            Assert.Equal("100", Text("Scores"));
            Assert.True(note.GetComponent<LongTapItem>().ActiveStrip.activeSelf);
            Run("wait 1.5", "release " + StripOf(note));
            Assert.Equal("200", Text("Scores"));
        }

        [Fact]
        public void PauseFreezesTheRoundResumeGoesOnAndQuitReturnsToSongs()
        {
            StartRound();
            // Paused at 2.5 s, two seconds pass with no note moving, spawning or leaving, and the
            // song is silent.
            Run("wait 2.5", "click GameView.Pause");
            var note = Notes().OrderBy(n => n.transform.position.y).First();
            var y = note.transform.position.y;
            var count = Notes().Length;
            Run("wait 2");
            Assert.Equal(y, note.transform.position.y);
            Assert.Equal(count, Notes().Length);
            Assert.Null(Playing("SongAudio"));
            // Escape in the pause popup resumes, so half a second later the note has fallen and
            // the song plays again.
            Run("key Escape", "wait 0.5");
            Assert.True(note.transform.position.y < y);
            Assert.Equal("Sunrise", Playing("SongAudio"));
            // Escape during play opens the pause popup again; quitting from it returns to the
            // songs, and 20 s later the abandoned round has still shown no result.
            Run("key Escape", "click PausePopup.OnSongsSelected");
            Assert.True(Shown("SongsView"));
            Run("wait 20");
            Assert.False(Shown("GameResultView"));
        }

        [Fact]
        public void RoundEndShowsTheResultAndKeepsTheProgress()
        {
            StartRound();
            // Every note is hit on time: taps at 3, 4 and 5 s, the long note pressed at 6 s and
            // held 1.5 s, taps each second from 8.5 to 11.5 s, then 3 s more to end the round.
            Run("wait 3");
            TapAll();
            Run("wait 1");
            TapAll();
            Run("wait 1");
            TapAll();
            Run("wait 1");
            var strip = StripOf(Notes().Single(n => n.GetComponent<LongTapItem>() != null));
            Run("press " + strip, "wait 1.5", "release " + strip);
            for (int i = 0; i < 4; i++)
            {
                Run("wait 1");
                TapAll();
            }
            Run("wait 3");
            Assert.True(Shown("GameResultView"));
            // All notes hit Perfect: 2100, more when a chart line became a double note.
            var scores = Get<ScoresManager>("ScoresManager").Scores;
            Assert.True(scores >= 2100);
            Assert.Equal(scores.ToString(), Text("Scores"));
            Assert.Equal("Mia", Text("CharacterName"));
            Assert.True(Shown("MiaWin"));
            Assert.False(Shown("MiaGameOver"));
            Assert.True(Shown("RankS"));
            // Level is scores / 1000 + 1 and progress is the remainder over 1000: 2100 gives level
            // 3, next level 4 and a fill of 0.100, compared to three decimals.
            var level = scores / 1000 + 1;
            Assert.Equal(new[] { level.ToString(), (level + 1).ToString() }, new[] { Text("CurrentLevel"), Text("NextLevel") });
            Assert.Equal(scores % 1000 / 1000f, Get<Image>("LevelProgress").fillAmount, 3);
            Assert.Equal(level, PlayerPrefs.GetInt("Level", 0));
            Assert.Equal(scores, PlayerPrefs.GetInt("BestScores", 0));
            Assert.Equal("WinMusic", Playing("MusicAudio"));
            Assert.Equal("MiaHighScore", Playing("VoiceAudio"));
            // Escape leads from the result to the songs list, where Sunrise shows the new best and
            // its Medium rank art with its one Outline enabled, and ThunderStep is unlocked.
            Run("key Escape");
            var song = Get<Song>("Sunrise");
            Assert.Equal(scores.ToString(), song.Scores.text);
            Assert.Equal("RankS", song.MediumRank.sprite.name);
            Assert.True(song.MediumRank.GetComponents<Outline>().Single().enabled);
            Assert.True(Get<Button>("ThunderStep").interactable);
        }

        [Fact]
        public void GalleryWallpaperUnlocksOnARankAndItsSaveWritesAPng()
        {
            // At Easy, three taps on the strip from 5 s earn rank C, which unlocks Sunrise's
            // wallpaper while Night Drive's stays locked.
            StartRound("Sunrise", "Easy");
            Run("wait 5");
            TapLowestCircleAt(0);
            TapLowestCircleAt(0);
            TapLowestCircleAt(0);
            Run("wait 12");
            Assert.True(Shown("RankC"));
            Run("click GameResultView.Close", "click SongsView.GoToGalleryView");
            Assert.True(Shown("NightDriveWallpaperLocked"));
            Assert.False(Shown("NightDriveWallpaperSave"));
            Assert.False(Shown("SunriseWallpaperLocked"));
            // The save goes to the camera folder under the song's name; an old file is deleted
            // first so it cannot pass the check, which reads the first four bytes of the PNG
            // signature.
            var file = "/sdcard/DCIM/Camera/Sunrise.png";
            if (File.Exists(file))
                File.Delete(file);
            Run("click SunriseWallpaperSave.SaveWallpaper");
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(file).Take(4));
            File.Delete(file);
            Run("click GalleryView.GoBack");
            Assert.True(Shown("CharacterSelectView"));
        }

        [Fact]
        public void ShopLeadsToSongsGalleryOrBack()
        {
            ToSongs();
            Run("click SongsView.GoToShopView", "click ShopView.GoToGalleryView");
            Assert.True(Shown("GalleryView"));
            Run("click GalleryView.GoToShopView", "click ShopView.GoToSongsView");
            Assert.True(Shown("SongsView"));
            Run("click SongsView.GoToShopView", "click ShopView.GoBack");
            Assert.True(Shown("CharacterSelectView"));
        }

        [Fact]
        public void SettingsReturnsToTheViewThatOpenedIt()
        {
            // Each settings page returns to whatever opened it: the audio page by Escape, the
            // tutorial by GoBack, and settings itself to songs, shop or gallery by Escape or
            // OnBackClick.
            ToSongs();
            Run("click SongsView.GoToSettingsView", "click SettingsView.OnAudioClick");
            Assert.True(Shown("AudioSettingsView"));
            Run("key Escape", "click SettingsView.OnTutorialClick");
            Assert.True(Shown("TutorialView"));
            Run("click TutorialView.GoBack", "key Escape");
            Assert.True(Shown("SongsView"));
            Run("click SongsView.GoToShopView", "click ShopView.GoToSettingsView", "click SettingsView.OnBackClick");
            Assert.True(Shown("ShopView"));
            Run("click ShopView.GoToGalleryView", "click GalleryView.GoToSettingsView", "key Escape");
            Assert.True(Shown("GalleryView"));
        }

        [Fact]
        public void SoundFollowsTheRoundAndStopsWhenItIsQuit()
        {
            // The character's voice plays on choosing a song and on starting the round, and menu
            // music stops at the start. The song itself plays only after about 2 s, and quitting
            // stops it and brings back song-select music.
            ToSongs();
            Run("click Sunrise.OnSelect");
            Assert.Equal("MiaChooseDifficulty", Playing("VoiceAudio"));
            Run("click DifficultyPopup.OnMediumSelected");
            Assert.Equal("MiaSongStart", Playing("VoiceAudio"));
            Assert.Null(Playing("MusicAudio"));
            Assert.Null(Playing("SongAudio"));
            Run("wait 2.1");
            Assert.Equal("Sunrise", Playing("SongAudio"));
            Run("click GameView.Pause", "click PausePopup.OnSongsSelected");
            Assert.Null(Playing("SongAudio"));
            Assert.Equal("SongSelectMusic", Playing("MusicAudio"));
        }
    }
}
