/*
 * Event arguments that carry one value, which is set only when they are constructed.
 */
namespace Assets.Scripts.Utils.GameEvents
{
    public class GameEventArgs<T> : GameEventArgs
    {
        public GameEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
