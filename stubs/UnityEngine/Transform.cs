// Stand-in for the Unity engine's Transform: a place in the tree and a position, with no
// rotation or scale (localScale is kept but not applied).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform Parent;
        internal List<Transform> Children = new List<Transform>();
        private Vector3 _localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return Parent; }
        }

        public virtual Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        /// <summary>
        /// The world position: the local positions summed up the parents.
        /// </summary>
        public Vector3 position
        {
            get { return Parent is null ? localPosition : Parent.position + localPosition; }
            set { localPosition = Parent is null ? value : value - Parent.position; }
        }

        /// <summary>
        /// Moves the transform under a new parent, keeping its world position.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            var world = position;
            if (Parent is not null)
                Parent.Children.Remove(this);
            Parent = newParent;
            if (newParent is not null)
                newParent.Children.Add(this);
            position = world;
            Engine.Refresh(gameObject);
        }
    }
}
