/*
 * Base of event arguments, with a shared instance for events that carry no data.
 */
namespace Assets.Scripts.Utils.GameEvents
{
    public class GameEventArgs
    {
        public static readonly GameEventArgs Empty = new GameEventArgs();
    }
}
