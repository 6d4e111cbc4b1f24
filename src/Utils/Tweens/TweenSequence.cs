/*
 * Chains tweens: each factory is called only once the previous tween finishes, via an OnFinish
 * callback that recurses with the next index, so each tween starts at that moment.
 */
using System;

namespace Assets.Scripts.Utils.Tweens
{
    public static class TweenSequence
    {
        /// <summary>
        /// Runs eight tweens in turn, each when the one before finishes, then calls onFinish.
        /// </summary>
        public static void Run8(Func<TweenBase> tween1, Func<TweenBase> tween2, Func<TweenBase> tween3,
            Func<TweenBase> tween4, Func<TweenBase> tween5, Func<TweenBase> tween6, Func<TweenBase> tween7,
            Func<TweenBase> tween8, Action onFinish)
        {
            Run(new[] { tween1, tween2, tween3, tween4, tween5, tween6, tween7, tween8 }, 0, onFinish);
        }

        private static void Run(Func<TweenBase>[] tweens, int index, Action onFinish)
        {
            // Example: after tween8 finishes, index 8 equals the length and onFinish runs.
            if (index == tweens.Length)
                onFinish();
            else
                tweens[index]().OnFinish(() => Run(tweens, index + 1, onFinish));
        }
    }
}
