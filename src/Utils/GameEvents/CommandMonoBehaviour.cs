using System;
using System.Collections.Generic;

namespace Assets.Scripts.Utils.GameEvents
{
    /// <summary>
    /// A behaviour that subscribes to game events and drops all its handlers when it is destroyed.
    /// </summary>
    public class CommandMonoBehaviour : MonoBehaviourBase
    {
        private readonly List<KeyValuePair<object, Action>> _subscriptions = new List<KeyValuePair<object, Action>>();

        protected void Subscribe<T>(GameEvent<T> gameEvent, Action<T> handler) where T : GameEventArgs
        {
            gameEvent.Subscribe(handler);
            _subscriptions.Add(new KeyValuePair<object, Action>(gameEvent, () => gameEvent.Unsubscribe(handler)));
        }

        /// <summary>
        /// Drops this behaviour's handlers on that event.
        /// </summary>
        protected void UnSubscribe<T>(GameEvent<T> gameEvent) where T : GameEventArgs
        {
            foreach (var subscription in _subscriptions.ToArray())
            {
                if (subscription.Key == gameEvent)
                {
                    subscription.Value();
                    _subscriptions.Remove(subscription);
                }
            }
        }

        private void OnDestroy()
        {
            foreach (var subscription in _subscriptions)
            {
                subscription.Value();
            }
            _subscriptions.Clear();
        }
    }
}
