using System;
using UnityEngine;

namespace Assets.Scripts.Utils.Tweens
{
    /// <summary>
    /// A change over time, run as a component on the object it changes. It advances each frame in
    /// scaled time and removes itself when it finishes.
    /// </summary>
    public abstract class TweenBase : MonoBehaviour
    {
        private float _duration;
        private float _elapsed;
        private Action _onFinish;

        protected static T Run<T>(GameObject target, float duration) where T : TweenBase, new()
        {
            var tween = target.AddComponent<T>();
            tween._duration = duration;
            tween.Apply(0);
            return tween;
        }

        protected CanvasGroup CanvasGroup
        {
            get { return gameObject.GetComponent<CanvasGroup>() ?? gameObject.AddComponent<CanvasGroup>(); }
        }

        public void OnFinish(Action action)
        {
            _onFinish += action;
        }

        /// <summary>
        /// Jumps to the end and calls back.
        /// </summary>
        public void Finish()
        {
            Apply(1);
            Destroy(this);
            if (_onFinish != null)
                _onFinish();
        }

        private void Update()
        {
            _elapsed += Time.deltaTime;
            if (_elapsed >= _duration)
                Finish();
            else
                Apply(_elapsed / _duration);
        }

        protected abstract void Apply(float progress);
    }
}
