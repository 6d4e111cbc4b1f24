using System;
using System.Collections.Generic;

namespace Assets.Scripts.Utils.GameEvents
{
    public class GameEvent<T> where T : GameEventArgs
    {
        private readonly List<Action<T>> _handlers = new List<Action<T>>();

        public void Subscribe(Action<T> handler)
        {
            _handlers.Add(handler);
        }

        public void Unsubscribe(Action<T> handler)
        {
            _handlers.Remove(handler);
        }

        /// <summary>
        /// Handlers run in the order they subscribed. A handler may subscribe or unsubscribe while
        /// it runs: one added then waits for the next Publish, one removed is not called.
        /// </summary>
        public void Publish(T args)
        {
            foreach (var handler in _handlers.ToArray())
            {
                if (_handlers.Contains(handler))
                    handler(args);
            }
        }
    }
}
