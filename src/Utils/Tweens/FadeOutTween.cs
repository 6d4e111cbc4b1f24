using UnityEngine;

namespace Assets.Scripts.Utils.Tweens
{
    public class FadeOutTween : TweenBase
    {
        /// <summary>
        /// Fades the object out and hides it at the end.
        /// </summary>
        public static FadeOutTween Run(GameObject target, float duration)
        {
            return Run<FadeOutTween>(target, duration);
        }

        protected override void Apply(float progress)
        {
            CanvasGroup.alpha = 1 - progress;
            if (progress >= 1)
                gameObject.SetActive(false);
        }
    }
}
