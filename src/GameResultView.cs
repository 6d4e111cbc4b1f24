/*
 * Results screen shown after a game. It fills in the score and character name, picks the win or
 * game-over panel from ScoresManager.IsPassLevel, and adds the score to LevelManager as XP. It
 * then activates only the rank object that matches ScoresManager.Rank and shows the current level,
 * next level and progress. The back key and Close both return to the song list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class GameResultView : ViewBase
    {
        public SongsView SongsView;
        public Text Scores;
        public Text CharacterName;

        public GameObject WinPart;
        public GameObject GameOverPart;

        public ScoresManager ScoresManager;
        public LevelManager LevelManager;

        public GameObject[] CharacterGameOvers;
        public GameObject[] CharacterGameWins;

        public GameObject[] Ranks;

        public Text CurrentLevel;
        public Text NextLevel;
        public Image LevelProgress;

        protected override void OnShow()
        {
            Scores.text = ScoresManager.Scores.ToString();
            CharacterName.text = CharacterSelectView.Character.Name;

            WinPart.SetActive(ScoresManager.IsPassLevel());
            GameOverPart.SetActive(!ScoresManager.IsPassLevel());

            // This runs before the level texts are read, so CurrentLevel, NextLevel and
            // LevelProgress already include this game's score. Every showing of the view adds the
            // score again.
            LevelManager.AddScores(ScoresManager.Scores);

            foreach (var characterGameOver in CharacterGameOvers)
            {
                characterGameOver.SetActive(false);
            }

            foreach (var characterGameWin in CharacterGameWins)
            {
                characterGameWin.SetActive(false);
            }

            CharacterSelectView.Character.GameOverImage.SetActive(true);
            CharacterSelectView.Character.GameWinImage.SetActive(true);

            // Every rank object is hidden first, so exactly one stays visible after the next line.
            foreach (var rank in Ranks)
            {
                rank.SetActive(false);
            }

            // The Rank enum value is used directly as the index into Ranks, so the array must
            // follow the enum's order.
            Ranks[(int) ScoresManager.Rank].SetActive(true);

            CurrentLevel.text = LevelManager.Level.ToString();
            NextLevel.text = LevelManager.GetNextLevel().ToString();

            LevelProgress.fillAmount = LevelManager.GetLevelProgress();
        }

        protected override void OnBackKey()
        {
            Close();
        }

        public void Close()
        {
            SwitchTo(SongsView);
		}
    }
}
