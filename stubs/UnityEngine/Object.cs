// Stand-in for the Unity engine's Object: a name, Instantiate, Destroy and FindObjectOfType.
// A destroyed object compares equal to null, as the engine's do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool IsDestroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = ReferenceEquals(a, null) || a.IsDestroyed;
            bool bIsNull = ReferenceEquals(b, null) || b.IsDestroyed;
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// This is reference equality only, so a destroyed object does not Equals null here, unlike
        /// Unity, whose Equals matches ==.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal Object Clone()
        {
            return (Object)MemberwiseClone();
        }

        /// <summary>
        /// Clones the whole tree of the given object or component, pointing references inside the
        /// tree at the clones, and returns the clone of what it was given.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            var component = original as Component;
            var source = component != null ? component.gameObject : (GameObject)original;
            var clones = new Dictionary<Object, Object>();
            var clone = GameObject.CloneTree(source, null, clones);
            foreach (var copy in clones.Values.OfType<Component>().ToList())
            {
                Remap(copy, clones);
            }
            Engine.Refresh(clone);
            return clones[original];
        }

        private static void Remap(Component copy, Dictionary<Object, Object> clones)
        {
            for (var type = copy.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(copy);
                    Object target;
                    if (value is Object && clones.TryGetValue((Object)value, out target))
                    {
                        field.SetValue(copy, target);
                    }
                    else if (value is Object[])
                    {
                        var array = (Array)((Array)value).Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            var item = array.GetValue(i) as Object;
                            if (item is not null && clones.TryGetValue(item, out target))
                                array.SetValue(target, i);
                        }
                        field.SetValue(copy, array);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the object at once: OnDisable and OnDestroy run, and it then equals null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Unity holds off the destruction until after the current Update loop, whereas this
            // stub destroys straight away.
            var gameObject = obj as GameObject;
            if (gameObject is not null)
                gameObject.DestroyTree();
            else
                ((Component)obj).gameObject.DestroyComponent((Component)obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.Components).OfType<T>().FirstOrDefault();
        }
    }
}
