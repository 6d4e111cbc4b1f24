// Stand-in for Unity's EventSystems: a script that takes the release of the press it took.
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
