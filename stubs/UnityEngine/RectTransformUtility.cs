// Stand-in for the Unity engine's RectTransformUtility: screen points are world coordinates.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            // Unlike Unity, which tests in the rect's local space, scale and rotation are ignored.
            var left = rect.position.x - rect.pivot.x * rect.sizeDelta.x;
            var bottom = rect.position.y - rect.pivot.y * rect.sizeDelta.y;
            return screenPoint.x >= left && screenPoint.x <= left + rect.sizeDelta.x &&
                   screenPoint.y >= bottom && screenPoint.y <= bottom + rect.sizeDelta.y;
        }
    }
}
