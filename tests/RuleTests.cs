/*
 * Checks the rules that play rests on: tap windows, combo and multiplier, rank thresholds, level
 * growth, chart reading, best-score keeping, search, and what a quit round stops. Some tests play
 * a round through GameTest's commands. Others set fields on ScoresManager, LevelManager or
 * LevelNotesGenerator and call their methods directly. Handlers on the static MetagameEvents are
 * unsubscribed at the end so that later tests do not see them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Utils.GameEvents;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules and branches that play rests on.
    /// </summary>
    public class RuleTests : GameTest
    {
        /// <summary>
        /// The cases sit on either side of each bound. Negative distances put the note below the
        /// strip: 20 scores 100 but -21 scores 50, 45 scores 50 but 46 scores 20, and -75 scores 20
        /// but 76 scores 0.
        /// </summary>
        [Theory]
        [InlineData(20, "100")]
        [InlineData(-21, "50")]
        [InlineData(45, "50")]
        [InlineData(46, "20")]
        [InlineData(-75, "20")]
        [InlineData(76, "0")]
        public void TapIsJudgedByItsDistanceToTheTapStrip(float distance, string scores)
        {
            StartRound();
            // Waiting 2.5 s puts a note in the field before it is moved.
            Run("wait 2.5");
            TapLowestCircleAt(distance);
            Assert.Equal(scores, Text("Scores"));
        }

        [Fact]
        public void HitsBuildTheComboAndMultiplierAndAMissResetsThem()
        {
            StartRound("NightDrive");
            Run("wait 3");
            TapLowestCircleAt(0);
            TapLowestCircleAt(0);
            // The totals show the multiplier at work from the third hit: 100 + 100 plus a Good tap
            // at 30 doubled from 50 to 100 makes 300, and the tap at 60 adds 20 doubled to 40,
            // making 340.
            TapLowestCircleAt(30);
            Assert.Equal("3 COMBO!", Text("ComboText"));
            Assert.True(Shown("Multiplier1"));
            Assert.Equal("300", Text("Scores"));
            TapLowestCircleAt(60);
            Assert.Equal("340", Text("Scores"));
            Run("wait 4");
            // A tap at 80 falls outside every window, so it scores nothing, resets the combo to 0
            // and hides the multiplier.
            TapLowestCircleAt(80);
            Assert.Equal(0, Get<ScoresManager>("ScoresManager").CombosCount);
            Assert.False(Shown("Multiplier1"));
            Assert.Equal("340", Text("Scores"));
        }

        /// <summary>
        /// The values are the lower bounds: 300 is the least score for C, 800 for B, 1400 for A and
        /// 2000 for S, and only F fails.
        /// </summary>
        [Theory]
        [InlineData(299, Rank.F)]
        [InlineData(300, Rank.C)]
        [InlineData(800, Rank.B)]
        [InlineData(1400, Rank.A)]
        [InlineData(2000, Rank.S)]
        public void RankFollowsTheThresholdsAndOnlyFFails(int scores, Rank rank)
        {
            var manager = Get<ScoresManager>("ScoresManager");
            manager.Scores = scores;
            manager.ApplyLevelFinish();
            Assert.Equal(rank, manager.Rank);
            Assert.Equal(rank != Rank.F, manager.IsPassLevel());
        }

        [Fact]
        public void RoundWithNoHitsIsLost()
        {
            StartRound();
            // With no taps, the round ends by 14.5 s with rank F, the lose music and the fail
            // voice.
            Run("wait 14.5");
            Assert.True(Shown("MiaGameOver"));
            Assert.False(Shown("MiaWin"));
            Assert.True(Shown("RankF"));
            Assert.Equal("LoseMusic", Playing("MusicAudio"));
            Assert.Equal("MiaSongEndFail", Playing("VoiceAudio"));
        }

        [Fact]
        public void LevelGrowsWithXpUpToItsCapAndIsKept()
        {
            var levels = Get<LevelManager>("LevelManager");
            // At 1000 points a level, 2500 gives level 3 with 500 of the next 1000, so progress is
            // 0.5. A further 100000 caps the level at 10, and there progress reads 1.
            levels.AddScores(2500);
            Assert.Equal(new[] { 3, 4 }, new[] { levels.Level, levels.GetNextLevel() });
            Assert.Equal(0.5f, levels.GetLevelProgress());
            levels.AddScores(100000);
            Assert.Equal(new[] { 10, 10 }, new[] { levels.Level, levels.GetNextLevel() });
            Assert.Equal(1f, levels.GetLevelProgress());
            // A second Scene built afterwards reads level 10, so the level outlives the manager
            // instance.
            Assert.Equal(10, new Scene().Find("LevelManager").GetComponent<LevelManager>().Level);
        }

        [Fact]
        public void ChartIsReadWithCrlfLinesAndBothKindsOfNote()
        {
            var generator = Get<LevelNotesGenerator>("LevelNotesGenerator");
            // CRLF endings check that a trailing \r does not spoil the numbers.
            generator.NotesAsset = new TextAsset("Single 0.5 0\r\nLong 1 1.5\r\n");
            var notes = new List<Note>();
            Action<GameEventArgs<Note>> handler = a => notes.Add(a.Value);
            MetagameEvents.NoteGenerated.Subscribe(handler);
            generator.StartLevel();
            // Waiting 1.1 s passes both chart times, 0.5 and 1.
            Run("wait 1.1");
            MetagameEvents.NoteGenerated.Unsubscribe(handler);
            Assert.Equal(new[] { 0.5f, 1f }, notes.Select(n => n.Time));
            // A Single chart line may come out as a double note, so one or two distinct strips are
            // allowed.
            Assert.Equal(notes[0].Type == NoteType.Single ? 1 : 2, notes[0].Lines.Distinct().Count());
            Assert.Equal(NoteType.Long, notes[1].Type);
            Assert.Equal(1.5f, notes[1].Duration);
            Assert.Single(notes[1].Lines);
        }

        [Fact]
        public void BestScoresAndRanksAreKeptOnlyWhenBetter()
        {
            ToSongs();
            var song = Get<Song>("Sunrise");
            song.UpdateScores(500, Rank.C, Difficulty.Easy);
            song.UpdateScores(400, Rank.B, Difficulty.Easy);
            // Rank and score are kept separately: B replaces C despite fewer points, F does not
            // replace B, and 900 still becomes the best score.
            song.UpdateScores(900, Rank.F, Difficulty.Easy);
            Assert.Equal(Rank.B, song.GetRank(Difficulty.Easy));
            Assert.Equal(900, PlayerPrefs.GetInt("Sunrise_Easy_scores", 0));
            var manager = Get<ScoresManager>("ScoresManager");
            manager.Scores = 500;
            manager.ApplyLevelFinish();
            Assert.True(manager.IsNewBestScores);
            // The first finish at 500 beats the fresh best, but the second only equals it and is
            // not new.
            manager.ApplyLevelFinish();
            Assert.False(manager.IsNewBestScores);
        }

        [Fact]
        public void SearchIgnoresCaseAndAnEmptySearchShowsAll()
        {
            ToSongs();
            // Search matches case-insensitively and not only on object names, since VOLT finds
            // ThunderStep alone; an empty argument shows everything again.
            Run("click SongsView.FilterSongs VOLT");
            Assert.Equal(new[] { false, false, true }, new[] { "Sunrise", "NightDrive", "ThunderStep" }.Select(Shown));
            Run("click SongsView.FilterSongs night");
            Assert.Equal(new[] { false, true, false }, new[] { "Sunrise", "NightDrive", "ThunderStep" }.Select(Shown));
            Run("click SongsView.FilterSongs");
            Assert.Equal(new[] { true, true, true }, new[] { "Sunrise", "NightDrive", "ThunderStep" }.Select(Shown));
            Run("click SongsView.GoToGalleryView", "click GalleryView.FilterItems AURORA");
            Assert.Equal(new[] { true, false }, new[] { "SunriseWallpaper", "NightDriveWallpaper" }.Select(Shown));
            Run("click GalleryView.FilterItems");
            Assert.True(Shown("NightDriveWallpaper"));
        }

        [Fact]
        public void QuitRoundPublishesNoSongFinishedAndSpawnsNoMoreNotes()
        {
            StartRound();
            Run("wait 2.5", "click GameView.Pause", "click PausePopup.OnSongsSelected");
            int events = 0;
            Action<GameEventArgs<Note>> onNote = _ => events++;
            Action<GameEventArgs> onSongFinished = _ => events++;
            MetagameEvents.NoteGenerated.Subscribe(onNote);
            MetagameEvents.SongFinished.Subscribe(onSongFinished);
            // Twenty seconds after quitting, neither another note nor SongFinished may be
            // published.
            Run("wait 20");
            MetagameEvents.NoteGenerated.Unsubscribe(onNote);
            MetagameEvents.SongFinished.Unsubscribe(onSongFinished);
            Assert.Equal(0, events);
        }

        [Fact]
        public void LongNoteBreaksOnAPressOffItsFirstCircle()
        {
            StartRound();
            // At 6.5 s the long note's first circle is half a second past the strip, so a press
            // there breaks the note, which is gone within 0.3 s and scores nothing.
            Run("wait 6.5");
            var note = Notes().Single(n => n.GetComponent<LongTapItem>() != null);
            Run("press " + StripOf(note), "wait 0.3");
            Assert.True(note == null);
            Assert.Equal("0", Text("Scores"));
        }
    }
}
