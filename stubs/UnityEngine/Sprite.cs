// Stand-in for the Unity engine's Sprite: blank art with a name.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
