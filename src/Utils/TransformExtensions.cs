/*
 * Helpers that change one coordinate of a Transform's position; Vector3 is a struct, so each one
 * reads the position, builds a new vector and assigns it back whole.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public static class TransformExtensions
    {
        public static void SetLocalX(this Transform transform, float x)
        {
            var position = transform.localPosition;
            transform.localPosition = new Vector3(x, position.y, position.z);
        }

        public static void SetLocalY(this Transform transform, float y)
        {
            var position = transform.localPosition;
            transform.localPosition = new Vector3(position.x, y, position.z);
        }

        /// <summary>
        /// Moves in world space, unlike the local setters above.
        /// </summary>
        public static void SetY(this Transform transform, float y)
        {
            var position = transform.position;
            transform.position = new Vector3(position.x, y, position.z);
        }

        public static void IncLocalY(this Transform transform, float deltaY)
        {
            // Example: a local y of 2 and a deltaY of 0.5 give 2.5.
            transform.SetLocalY(transform.localPosition.y + deltaY);
        }
    }
}
