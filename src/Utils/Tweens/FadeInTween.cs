/*
 * Fades an object in, its CanvasGroup alpha following TweenBase's progress from 0 to 1.
 */
using UnityEngine;

namespace Assets.Scripts.Utils.Tweens
{
    public class FadeInTween : TweenBase
    {
        /// <summary>
        /// Shows the object and fades it in.
        /// </summary>
        public static FadeInTween Run(GameObject target, float duration)
        {
            // Activated first: an inactive object gets no Update to advance the tween.
            target.SetActive(true);
            return Run<FadeInTween>(target, duration);
        }

        protected override void Apply(float progress)
        {
            CanvasGroup.alpha = progress;
        }
    }
}
