// Stand-in for Unity's EventSystems PointerEventData: where the pointer is, in world coordinates.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }
}
