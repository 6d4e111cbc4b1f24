/*
 * Shows which score multiplier is active by turning on at most one of three indicator objects. It
 * refreshes whenever ScoresManager publishes ScoresChanged while the panel is enabled.
 */
using Assets.Scripts.Utils.GameEvents;
using UnityEngine;

namespace Assets.Scripts
{
    public class MultipliersPanel : CommandMonoBehaviour
    {
        public GameObject Multiplayer1;
        public GameObject Multiplayer2;
        public GameObject Multiplayer3;
        public ScoresManager ScoresManager;

        public void OnEnable()
        {
            // Each enable resets the display to None, and it only shows the real multiplier after
            // the next ScoresChanged.
            UpdateVisual(Multiplier.None);
            Subscribe<GameEventArgs>(MetagameEvents.ScoresChanged, _ => { UpdateVisual(); });
        }

        public void OnDisable()
        {
            UnSubscribe<GameEventArgs>(MetagameEvents.ScoresChanged);
        }

        private void UpdateVisual()
        {
            UpdateVisual(ScoresManager.GetMultiplier());
        }

        private void UpdateVisual(Multiplier multiplier)
        {
            // With Multiplier.None all three comparisons fail, so every indicator is hidden.
            Multiplayer1.SetActive(multiplier == Multiplier.Multiplier1);
            Multiplayer2.SetActive(multiplier == Multiplier.Multiplier2);
            Multiplayer3.SetActive(multiplier == Multiplier.Multiplier3);
        }
    }
}
