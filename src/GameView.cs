/*
 * Runs a play session. Notes published by the generator become tap circles or long-tap items on
 * the strips, and Update moves them down each frame at the speed for the chosen difficulty. Taps
 * are graded by their vertical distance from TapStrip, scored through ScoresManager, and shown
 * with effect prefabs and a combo text. The SongFinished event schedules FinishGame, which clears
 * the field and opens the results view. Pause freezes time and the song until the popup reports
 * either resume or quit.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Utils;
using Assets.Scripts.Utils.GameEvents;
using Assets.Scripts.Utils.Tweens;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class GameView : ViewBase
    {
        /// <summary>
        /// Circles currently falling. Unity reports destroyed objects as null, and Update drops
        /// such entries.
        /// </summary>
        private List<TapCircle> _tapCircles;
        /// <summary>
        /// Containers of long-tap items. They are moved each frame and leave this list only when
        /// their fade-out finishes.
        /// </summary>
        private List<Transform> _longTapItems;

        public TapCircle TapCirclePrefab;
        public Transform LongTapItemContainerPrefab;

        public RectTransform[] Strips;
        public Transform YSpawnPivot;
        public Text ScoresTextComponent;
        public RectTransform TapStrip;

        /// <summary>
        /// Falling speeds in units per second; GetSpeed picks one from
        /// SongsView.SelectedDifficulty.
        /// </summary>
        public float EasySpeed;
        public float MediumSpeed;
        public float HardSpeed;
        public float PauseAfterSongFinish;

        public GameObject PerfectEffectPrefab;
        public GameObject GoodEffectPrefab;
        public GameObject GreatEffectPrefab;
        public GameObject MissEffectPrefab;

        /// <summary>
        /// GetTapResult tests these from Perfect to Good and stops at the first one that holds, so
        /// a later threshold smaller than an earlier one would never be reached.
        /// </summary>
        public float PerfectDistance;
        public float GreatDistance;
        public float GoodDistance;

        public ScoresManager ScoresManager;
        public GameResultView GameResultView;
        public PausePopup PausePopup;

        public LevelNotesGenerator LevelNotesGenerator;

        public SFXManager SFXManager;

        public SongsView SongsView;

        public Text ComboTextComponent;
        public float ComboTextEffectDuration;

        private TweenBase _comboEffectTween;

        public Image CharacterIcon;
        public Transform DestroyPivot;

        protected override void OnAwake()
        {
            _tapCircles = new List<TapCircle>();
            _longTapItems = new List<Transform>();

            // Handlers are registered once here. Note spawning, taps and long-tap input all reach
            // this view through these events.
            Subscribe<GameEventArgs<TapCircle>>(MetagameEvents.CircleTapped, a => OnCircleTapped(a.Value));
            Subscribe<GameEventArgs<Note>>(MetagameEvents.NoteGenerated, a => OnNoteGenerated(a.Value));
            Subscribe<GameEventArgs>(MetagameEvents.SongFinished, _ => OnSongFinished());

            Subscribe<GameEventArgs<LongTapItem>>(MetagameEvents.LongTapItemDown,
                a => OnLongTapItemDown(a.Value));
            Subscribe<GameEventArgs<LongTapItem>>(MetagameEvents.LongTapItemBreak,
                a => OnLongTapItemBreak(a.Value));
            Subscribe<GameEventArgs<LongTapItem>>(MetagameEvents.LongTapItemUp,
                a => OnLongTapItemUp(a.Value));
        }

        protected override void OnShow()
        {
            // This is set before the generator starts. It equals the time a note needs to fall
            // from YSpawnPivot to TapStrip at the current speed.
            SFXManager.TimeOffset = GetFallingTime();
            LevelNotesGenerator.StartLevel();
            MetagameEvents.GameStarted.Publish(GameEventArgs.Empty);

            // Scores are reset here, and the display is zeroed right after.
            ScoresManager.ApplyLevelStart();
            UpdateScores(0);
            ComboTextComponent.gameObject.SetActive(false);
            CharacterIcon.sprite = CharacterSelectView.Character.GameIcon;
        }

        private float GetSpeed()
        {
            // Any difficulty other than Easy, Medium or Hard throws. This is also reached every
            // frame through Update.
            switch (SongsView.SelectedDifficulty)
            {
                case Difficulty.Easy:
                    return EasySpeed;
                case Difficulty.Medium:
                    return MediumSpeed;
                case Difficulty.Hard:
                    return HardSpeed;
                default:
                    throw new Exception("Not supported difficulty " + SongsView.SelectedDifficulty);
            }
        }

        private void OnNoteGenerated(Note note)
        {
            // Long notes use only their first line. Other notes get one circle per listed line, so
            // a double note spawns two circles at the same height.
            if (note.Type == NoteType.Long)
            {
                CreateLongTapItem(note);
            }
            else
            {
                foreach (var line in note.Lines)
                {
                    CreateTapCircle(line);
                }
            }
        }

        private void CreateTapCircle(int line)
        {
            var tapCircle = (TapCircle)Instantiate(TapCirclePrefab);

            // The circle is parented to the strip before its scale and local X are set, so it is
            // centred within that strip. Y is set in world space, so every strip spawns at the
            // same height.
            PutOnStrip(tapCircle.Transform, line);
            tapCircle.Transform.localScale = Vector3.one;
            tapCircle.Transform.SetLocalX(0);
            tapCircle.Transform.SetY(YSpawnPivot.position.y);

            _tapCircles.Add(tapCircle);
        }

        private void PutOnStrip(Transform tapItem, int stripNumber)
        {
            tapItem.SetParent(Strips[stripNumber - 1]);
        }

        private void UpdateScores(int scores)
        {
            ScoresTextComponent.text = scores.ToString();
        }

        private void OnCircleTapped(TapCircle tapCircle)
        {
            // GetTapResult takes the absolute value of this difference, so early and late taps
            // grade the same way.
            var tapResult = GetTapResult(TapStrip.position.y - tapCircle.Transform.position.y);
            RunTapEffect(GetResultEffect(tapResult), tapCircle.Transform);
            ScoresManager.ApplyTapResult(tapResult);
            UpdateScores(ScoresManager.Scores);

            // Once removed from the list, Update no longer moves or destroys this circle. Activate
            // then receives whether the tap was a hit.
            _tapCircles.Remove(tapCircle);

            ShowComboTextEffect();
            tapCircle.Activate(tapResult != TapResult.Miss);
        }

        private TapResult GetTapResult(float distance)
        {
            // Example: with PerfectDistance 10, GreatDistance 30 and GoodDistance 60, a distance
            // of -25 becomes 25 and grades Great, while 61 grades Miss.
            distance = Mathf.Abs(distance);

            if (distance <= PerfectDistance)
                return TapResult.Perfect;

            if (distance <= GreatDistance)
                return TapResult.Great;

            if (distance <= GoodDistance)
                return TapResult.Good;

            return TapResult.Miss;
        }

        private GameObject GetResultEffect(TapResult tapResult)
        {
            switch (tapResult)
            {
                case TapResult.Perfect:
                    return PerfectEffectPrefab;
                case TapResult.Great:
                    return GreatEffectPrefab;
                case TapResult.Good:
                    return GoodEffectPrefab;
                case TapResult.Miss:
                    return MissEffectPrefab;
                default:
                    throw new Exception("Not supported tap result: " + tapResult);
            }
        }

        private void RunTapEffect(GameObject effectPrefab, Transform tapItemTransform)
        {
            var effect = (GameObject)Instantiate(effectPrefab);
            // The effect is attached three levels above the tapped item, so it neither falls with
            // the item nor is destroyed with it. It appears 75 units above the item.
            effect.transform.SetParent(tapItemTransform.parent.parent.parent);
            effect.transform.position = tapItemTransform.position + new Vector3(0, 75);
            effect.transform.localScale = Vector3.one;

            // The effect fades over half a second, then destroys itself.
            FadeOutTween.Run(effect, 0.5f).OnFinish(() => Destroy(effect));
        }

        public override void Update()
        {
            base.Update();

            // An index loop is used because entries are removed while iterating. Each removal
            // decrements i, so the element that shifts into slot i is not skipped.
            for (int i = 0; i < _tapCircles.Count; i++)
            {
                if (_tapCircles[i] == null)
                {
                    _tapCircles.Remove(_tapCircles[i]);
                    i--;
                    continue;
                }

                var tapCircle = _tapCircles[i];
                // Movement scales with Time.deltaTime, so circles stand still while Pause holds
                // Time.timeScale at 0.
                tapCircle.Transform.IncLocalY(-GetSpeed()*Time.deltaTime);

                // Circles that fall below DestroyPivot without being tapped are removed and
                // destroyed; no result is scored for them here.
                if (tapCircle.Transform.position.y < DestroyPivot.position.y)
                {
                    _tapCircles.Remove(tapCircle);
                    i--;
                    Destroy(tapCircle.gameObject);
                }
            }

            // Long items are only moved here. They leave the list through DestroyLongTapItem.
            foreach (var longTapItem in _longTapItems)
            {
                longTapItem.IncLocalY(-GetSpeed()*Time.deltaTime);
            }
        }

        private void OnSongFinished()
        {
            // FinishGame runs PauseAfterSongFinish seconds after the song ends.
            Invoke(() => FinishGame(), PauseAfterSongFinish);
        }

        private void FinishGame()
        {
            // The field is cleared and the level finish applied before switching, so
            // GameResultView.OnShow reads the final scores.
            ClearField();
            ScoresManager.ApplyLevelFinish();
            SwitchTo(GameResultView);
            MetagameEvents.GameFinished.Publish(GameEventArgs.Empty);
        }

        private void ClearField()
        {
            foreach (var tapCircle in _tapCircles)
            {
                Destroy(tapCircle.gameObject);
            }
            _tapCircles.Clear();

            foreach (var longTapItem in _longTapItems)
            {
                Destroy(longTapItem.gameObject);
            }
            _longTapItems.Clear();
        }

        public void Pause()
        {
            // The popup callback sets timeScale back to 1 in both branches before acting.
            Time.timeScale = 0;
            SFXManager.PauseSong();
            PausePopup.Show(isResume =>
            {
                Time.timeScale = 1;
                if (isResume)
                {
                    SFXManager.ResumeSong();
                }
                else
                {
                    // Quitting clears the field and publishes GameInterrupted, which
                    // LevelNotesGenerator uses to cancel its pending spawn. ApplyLevelFinish is
                    // not called on this path.
                    ClearField();
                    SwitchTo(SongsView);
                    MetagameEvents.GameInterrupted.Publish(GameEventArgs.Empty);
                }
            });
        }

        protected override void OnBackKey()
        {
            // Pressing back while the popup is open acts as resume; otherwise it opens the pause.
            if (PausePopup.gameObject.activeSelf)
            {
                PausePopup.OnResumeSelected();
            }
            else
            {
                Pause();
            }
        }

        private void ShowComboTextEffect()
        {
            // A running combo tween is finished first, so only one fade acts on the text at a
            // time.
            if (_comboEffectTween != null)
            {
                _comboEffectTween.Finish();
            }

            // A combo count of 0 or 1 shows nothing. From 2 upward it shows text such as "3
            // COMBO!".
            if (ScoresManager.CombosCount > 1)
            {
                ComboTextComponent.text = string.Format("{0} COMBO!", ScoresManager.CombosCount);
                ComboTextComponent.gameObject.SetActive(true);

                _comboEffectTween = FadeOutTween.Run(ComboTextComponent.gameObject, ComboTextEffectDuration);
                // Clearing the field when the fade ends tells the next call that no tween is
                // running.
                _comboEffectTween.OnFinish(() => _comboEffectTween = null);
            }
        }

        private float GetFallingTime()
        {                                          
            // Example: spawn pivot at local y 800, tap strip at -200 and speed 500 give |800 -
            // (-200)| / 500 = 2 seconds.
            return Mathf.Abs(YSpawnPivot.localPosition.y - TapStrip.localPosition.y)/GetSpeed();
        }

        private void CreateLongTapItem(Note note)
        {
            var longTapItemContainer = (Transform) Instantiate(LongTapItemContainerPrefab);
            LongTapItem longTapItem = longTapItemContainer.GetComponentInChildren<LongTapItem>();

            // The height is duration times speed, so the item's length matches the distance it
            // falls while held; for example, 1.5 s at 400 units/s gives 600.
            longTapItem.SetHeight(note.Duration * GetSpeed());
            PutOnStrip(longTapItemContainer, note.Lines[0]);
            longTapItemContainer.localScale = Vector3.one;
            longTapItemContainer.SetLocalX(0);

            // The container is shifted so that FirstPivot, not the container's origin, starts at
            // YSpawnPivot's height. This lines the head of the long note up with spawned circles.
            var deltaY = longTapItem.FirstPivot.position.y - YSpawnPivot.position.y;
            longTapItemContainer.position = new Vector3(longTapItemContainer.position.x,
                longTapItemContainer.position.y - deltaY, 0);

            _longTapItems.Add(longTapItemContainer);
        }

        private void OnLongTapItemDown(LongTapItem longTapItem)
        {
            // A press is graded at FirstPivot and a release at LastPivot. A Miss on the press
            // removes the item, so no release is graded for it.
            var tapResult = GetTapResult(TapStrip.position.y - longTapItem.FirstPivot.position.y);
            RunTapEffect(GetResultEffect(tapResult), longTapItem.FirstPivot);
            
            ScoresManager.ApplyTapResult(tapResult);
            UpdateScores(ScoresManager.Scores);

            ShowComboTextEffect();

            if (tapResult == TapResult.Miss)
            {
                DestroyLongTapItem(longTapItem);
            }
        }

        private void OnLongTapItemBreak(LongTapItem longTapItem)
        {
            // A break, meaning a press outside the head or a release outside the tail, removes the
            // item without any score change.
            DestroyLongTapItem(longTapItem);
        }

        private void OnLongTapItemUp(LongTapItem longTapItem)
        {
            var tapResult = GetTapResult(TapStrip.position.y - longTapItem.LastPivot.position.y);
            RunTapEffect(GetResultEffect(tapResult), longTapItem.LastPivot);

            ScoresManager.ApplyTapResult(tapResult);
            UpdateScores(ScoresManager.Scores);

            ShowComboTextEffect();

            DestroyLongTapItem(longTapItem);
        }

        private void DestroyLongTapItem(LongTapItem longTapItem)
        {
            // After this mark, LongTapItem ignores pointer events during the 0.25 s fade. The
            // container stays in _longTapItems until the fade ends, so it keeps falling in the
            // meantime.
            longTapItem.MarkAsDestroyed();
            FadeOutTween.Run(longTapItem.LongTapItemContainer.gameObject, 0.25f).OnFinish(() =>
            {
                _longTapItems.Remove(longTapItem.LongTapItemContainer);
                Destroy(longTapItem.LongTapItemContainer.gameObject);
            });
        }
    }
}
