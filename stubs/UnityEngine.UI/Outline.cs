// Stand-in for Unity's UI Outline: a glow, shown while enabled.
namespace UnityEngine.UI
{
    public class Outline : Behaviour
    {
    }
}
