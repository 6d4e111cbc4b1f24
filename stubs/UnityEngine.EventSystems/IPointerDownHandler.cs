// Stand-in for Unity's EventSystems: a script that takes pointer presses.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
