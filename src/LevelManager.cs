/*
 * Stores the player's level and XP in PlayerPrefs. Both are loaded on Awake, and AddScores updates
 * and saves them. The level is derived from total XP and capped at MaxLevel.
 */
using Assets.Scripts.Utils.GameEvents;
using UnityEngine;

namespace Assets.Scripts
{
    public class LevelManager : CommandMonoBehaviour
    {
        public int Level;
        public int XP;
        public int XPForLevel;
        public int MaxLevel;

        public void Awake()
        {
            LoadData();
        }

        private void LoadData()
        {
            Level = PlayerPrefs.GetInt("Level", 1);
            XP = PlayerPrefs.GetInt("XP", 0);
        }

        private void SaveData()
        {
            PlayerPrefs.SetInt("Level", Level);
            PlayerPrefs.SetInt("XP", XP);
            PlayerPrefs.Save();
        }

        public void AddScores(int scores)
        {
            XP += scores;
            // Example: with XPForLevel 1000 and XP 2500, the level is 2500 / 1000 + 1 = 3, unless
            // MaxLevel is lower.
            Level = Mathf.Min(XP / XPForLevel + 1, MaxLevel);

            SaveData();
        }

        public int GetNextLevel()
        {
            return Mathf.Min(Level + 1, MaxLevel);
        }

        public float GetLevelProgress()
        {
            if (Level == MaxLevel)
            {
                return 1;
            }

            // Progress is the remainder within the current level; for example, 2500 % 1000 / 1000
            // gives 0.5.
            return ((XP % XPForLevel) * 1.0f) / XPForLevel;
        }
    }
}
