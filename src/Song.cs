/*
 * One entry in the song list, holding its audio, note chart and list UI, and saving per-song
 * progress in PlayerPrefs under keys built from Name. On each enable it locks the button by level,
 * shows the stored rank for each difficulty and the best score of the last chosen difficulty, and
 * outlines that difficulty's rank image. Selecting it publishes SongSelected. After a game,
 * UpdateScores records the result, and UpdateLastDifficulty remembers the difficulty picked.
 */
using System;
using Assets.Scripts.Utils;
using Assets.Scripts.Utils.GameEvents;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class Song : MonoBehaviourBase
    {
        public string Name;
        public int UnlockLevel;
        public Button Button;
        public Sprite[] RankSprites;
        public Text Scores;
        public Image EasyRank;
        public Image MediumRank;
        public Image HardRank;
        public TextAsset Notes;
        public AudioClip SongAudioClip;
        public GameObject AnimatedBackground;
        public Text NameTextComponent;
        public Text ArtistTextComponent;
        public Text DurationTextComponent;

        public void OnEnable()
        {
            // FindObjectOfType searches the scene on every enable. The button is usable once Level
            // reaches UnlockLevel; for example, Level 3 unlocks songs with UnlockLevel 0 through
            // 3.
            Button.interactable = FindObjectOfType<LevelManager>().Level >= UnlockLevel;
            BindRank(Difficulty.Easy);
            BindRank(Difficulty.Medium);
            BindRank(Difficulty.Hard);
            Scores.text = GetScores(GetLastDifficulty()).ToString();
            UpdateCurrentDifficultyGlow();
        }

        private void BindRank(Difficulty difficulty)
        {
            var rankImage = GetRankImage(difficulty);

            var rank = GetRank(difficulty);
            // An F rank, which is also the default for a difficulty never recorded, hides the
            // image.
            if (rank == Rank.F)
            {
                rankImage.gameObject.SetActive(false);
            }
            else
            {
                rankImage.gameObject.SetActive(true);
                // The sprite is indexed by the enum's integer value, so RankSprites must follow
                // the order of Rank's members.
                rankImage.sprite = RankSprites[(int) rank];
            }
        }

        private void UpdateCurrentDifficultyGlow()
        {
            var difficulty = GetLastDifficulty();

            // Only the last chosen difficulty's outlines are enabled; the other two are switched
            // off.
            var easyOutlines = GetRankImage(Difficulty.Easy).GetComponents<Outline>();
            foreach (var outline in easyOutlines)
            {
                outline.enabled = difficulty == Difficulty.Easy;
            }

            var mediumOutlines = GetRankImage(Difficulty.Medium).GetComponents<Outline>();
            foreach (var outline in mediumOutlines)
            {
                outline.enabled = difficulty == Difficulty.Medium;
            }

            var hardOutlines = GetRankImage(Difficulty.Hard).GetComponents<Outline>();
            foreach (var outline in hardOutlines)
            {
                outline.enabled = difficulty == Difficulty.Hard;
            }
        }

        private Image GetRankImage(Difficulty difficulty)
        {
            switch (difficulty)
            {
                case Difficulty.Easy:
                    return EasyRank;
                case Difficulty.Medium:
                    return MediumRank;
                case Difficulty.Hard:
                    return HardRank;
                default:
                    throw new Exception("Difficulty is not supported: " + difficulty);
            }
        }

        private string GetRankKey(Difficulty difficulty)
        {
            // Example: Name "Intro" with Hard gives "Intro_Hard_rank". Songs that share a Name
            // share saved data.
            return Name + "_" + difficulty + "_rank";
        }

        public Rank GetRank(Difficulty difficulty)
        {
            // A missing key yields F, and Enum.Parse throws if the stored text is not a Rank name.
            return (Rank)Enum.Parse(typeof(Rank), PlayerPrefs.GetString(GetRankKey(difficulty), Rank.F.ToString()));
        }

        private string GetScoresKey(Difficulty difficulty)
        {
            return Name + "_" + difficulty + "_scores";
        }

        private int GetScores(Difficulty difficulty)
        {
            return PlayerPrefs.GetInt(GetScoresKey(difficulty), 0);
        }

        public void OnSelect()
        {
            MetagameEvents.SongSelected.Publish(new GameEventArgs<Song>(this));
        }

        public void UpdateScores(int scores, Rank rank, Difficulty difficulty)
        {
            var currentScores = GetScores(difficulty);
            // Only a higher score is saved, so the stored value is the best for each difficulty.
            if (scores > currentScores)
            {
                PlayerPrefs.SetInt(GetScoresKey(difficulty), scores);
                PlayerPrefs.Save();
            }
            
            var currentRank = GetRank(difficulty);
            // The stored rank is replaced only when the new rank has a lower enum value than the
            // stored one, so the order of Rank's members decides what counts as an improvement.
            if (rank < currentRank)
            {
                PlayerPrefs.SetString(GetRankKey(difficulty), rank.ToString());
                PlayerPrefs.Save();
            }
            
            // Refreshes this difficulty's rank image right away, without waiting for the next
            // enable.
            BindRank(difficulty);
        }

        private string GetLastDifficultyKey()
        {
            return Name + "_last_difficulty";
        }

        private Difficulty GetLastDifficulty()
        {
            // Defaults to Easy when no difficulty has been stored for this song.
            var difficulty = PlayerPrefs.GetString(GetLastDifficultyKey(), Difficulty.Easy.ToString());
            return (Difficulty) Enum.Parse(typeof (Difficulty), difficulty);
        }

        public void UpdateLastDifficulty(Difficulty difficulty)
        {
            PlayerPrefs.SetString(GetLastDifficultyKey(), difficulty.ToString());
            PlayerPrefs.Save();
        }

        public bool ContainsString(string searchString)
        {
            // Matching is a case-insensitive substring test on the title or artist text. A null or
            // empty search matches every song.
            if (string.IsNullOrEmpty(searchString))
                return true;
            
            if (NameTextComponent.text.ToLower().Contains(searchString.ToLower()))
                return true;

            if (ArtistTextComponent.text.ToLower().Contains(searchString.ToLower()))
                return true;

            return false;
        }
    }
}
