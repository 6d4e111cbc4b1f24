/*
 * Keeps the running score and combo for one level. Each tap result extends or resets the combo,
 * picks a multiplier from the combo thresholds, adds base points times that multiplier and
 * publishes ScoresChanged. ApplyLevelStart resets score and combo. ApplyLevelFinish compares the
 * score against the stored best and sets Rank, which IsPassLevel and the song records read
 * afterwards.
 */
using Assets.Scripts.Utils;
using Assets.Scripts.Utils.GameEvents;
using UnityEngine;

namespace Assets.Scripts
{
    public class ScoresManager : MonoBehaviourBase
    {
        public int Scores;
        public int CombosCount;
        public Rank Rank;
        public int CScores;
        public int BScores;
        public int AScores;
        public int SScores;
        public int PerfectScores;
        public int GreatScores;
        public int GoodScores;
        public int Multiplier1CombosCount;
        public int Multiplier1Value;
        public int Multiplier2CombosCount;
        public int Multiplier2Value;
        public int Multiplier3CombosCount;
        public int Multiplier3Value;
        public bool IsNewBestScores;

        /// <summary>
        /// Rank and IsNewBestScores are not reset here; they keep the previous level's values until
        /// ApplyLevelFinish.
        /// </summary>
        public void ApplyLevelStart()
        {
            Scores = 0;
            CombosCount = 0;
        }
        
        public void ApplyTapResult(TapResult tapResult)
        {
            // The combo is updated before the multiplier is read, so the tap that reaches a
            // threshold already earns the higher multiplier. Example: PerfectScores 100,
            // Multiplier2Value 2 and a combo reaching Multiplier2CombosCount add 200.
            ApplyToCombo(tapResult);
            var baseScores = GetBaseScores(tapResult);
            var scores = baseScores * GetMultiplierValue();
            Scores += scores;
            MetagameEvents.ScoresChanged.Publish(GameEventArgs.Empty);
        }

        private void ApplyToCombo(TapResult tapResult)
        {
            // Perfect, Great and Good extend the combo; a Miss resets it to 0.
            switch (tapResult)
            {
                case TapResult.Good:
                case TapResult.Great:
                case TapResult.Perfect:
                    CombosCount++;
                    break;
                // Any result other than the three listed falls here.
                default:
                    CombosCount = 0;
                    break;
            }
        }

        private int GetBaseScores(TapResult tapResult)
        {
            switch (tapResult)
            {
                case TapResult.Perfect:
                    return PerfectScores;
                case TapResult.Great:
                    return GreatScores;
                case TapResult.Good:
                    return GoodScores;
                default:
                    return 0;
            }
        }

        private int GetMultiplierValue()
        {
            switch (GetMultiplier())
            {
                case Multiplier.Multiplier3:
                    return Multiplier3Value;
                case Multiplier.Multiplier2:
                    return Multiplier2Value;
                case Multiplier.Multiplier1:
                    return Multiplier1Value;
                case Multiplier.None:
                default:
                    return 1;
            }
        }

        public Multiplier GetMultiplier()
        {
            // Thresholds are checked from highest to lowest, so they need Multiplier3CombosCount ≥
            // Multiplier2CombosCount ≥ Multiplier1CombosCount. With 10, 20 and 30, a combo of 25
            // gives Multiplier2.
            if (CombosCount >= Multiplier3CombosCount)
                return Multiplier.Multiplier3;
            if (CombosCount >= Multiplier2CombosCount)
                return Multiplier.Multiplier2;
            if (CombosCount >= Multiplier1CombosCount)
                return Multiplier.Multiplier1;
            return Multiplier.None;
        }

        public bool IsPassLevel()
        {
            // Rank is set only by CalculateRank, so this reflects the last ApplyLevelFinish.
            return Rank != Rank.F;
        }
        
        public void ApplyLevelFinish()
        {
            // The best score is kept under one PlayerPrefs key for all songs and difficulties, and
            // a tie does not count as new.
            var bestScores = GetBestScores();
            IsNewBestScores = Scores > bestScores;
            if (IsNewBestScores)
            {
                PlayerPrefs.SetInt("BestScores", Scores);
                PlayerPrefs.Save();
            }
            CalculateRank();
        }

        public int GetBestScores()
        {
            return PlayerPrefs.GetInt("BestScores", 0);
        }

        private void CalculateRank()
        {
            // Thresholds are expected in ascending order. With CScores 1000, BScores 3000 and
            // AScores 6000, a score of 5000 passes the C and B checks and stops at the A check,
            // giving B.
            if (Scores < CScores)
            {
                Rank = Rank.F;
            }
            else if (Scores < BScores)
            {
                Rank = Rank.C;
            }
            else if (Scores < AScores)
            {
                Rank = Rank.B;
            }
            else if (Scores < SScores)
            {
                Rank = Rank.A;
            }
            else
            {
                Rank = Rank.S;
            }
        }
    }
}
