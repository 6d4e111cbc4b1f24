// Stand-in for the Unity engine's RectTransform: a size, a pivot and an anchor point in the
// parent's rect, so that a child anchored to its parent's top follows when the parent's height
// changes. Stretching anchors are not modelled: the anchor is the one point anchorMin.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);

        private Vector3 AnchorOffset()
        {
            var rect = parent as RectTransform;
            if (rect is null)
                return Vector3.zero;
            return new Vector3((anchorMin.x - rect.pivot.x) * rect.sizeDelta.x, (anchorMin.y - rect.pivot.y) * rect.sizeDelta.y);
        }

        public override Vector3 localPosition
        {
            get { return base.localPosition + AnchorOffset(); }
            set { base.localPosition = value - AnchorOffset(); }
        }
    }
}
