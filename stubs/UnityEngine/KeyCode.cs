// Stand-in for the Unity engine's KeyCode: the keys the scripts read. Escape is the back key.
namespace UnityEngine
{
    public enum KeyCode
    {
        Space,
        Escape
    }
}
