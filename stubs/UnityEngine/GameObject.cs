// Stand-in for the Unity engine's GameObject. Every object carries a RectTransform.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> Components = new List<Component>();
        private bool _active = true;

        public GameObject(string name) : this(name, true)
        {
        }

        private GameObject(string name, bool withTransform)
        {
            this.name = name;
            All.Add(this);
            if (withTransform)
                Attach(new RectTransform());
        }

        public Transform transform
        {
            get { return (Transform)Components[0]; }
        }

        public bool activeSelf
        {
            get { return _active; }
        }

        public bool activeInHierarchy
        {
            get { return _active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_active == value)
                return;
            _active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Attach(new T());
            Engine.Refresh(this);
            return component;
        }

        private T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return Components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return GetComponent<T>() ?? transform.Children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> clones)
        {
            // The clone keeps the source's name, unlike Unity, which adds "(Clone)" to the name of
            // the root it returns.
            var clone = new GameObject(source.name, false) { _active = source._active };
            clones[source] = clone;
            foreach (var component in source.Components)
            {
                // The copy is shallow, so a List field still points at the original's list after
                // remapping, unlike Unity, which gives the clone its own copy.
                clones[component] = clone.Attach((Component)component.Clone());
            }
            clone.transform.Children = new List<Transform>();
            clone.transform.Parent = parent;
            if (parent is not null)
                parent.Children.Add(clone.transform);
            foreach (var child in source.transform.Children)
            {
                CloneTree(child.gameObject, clone.transform, clones);
            }
            return clone;
        }

        internal void DestroyTree()
        {
            if (IsDestroyed)
                return;
            _active = false;
            Engine.Refresh(this);
            if (transform.parent is not null)
                transform.parent.Children.Remove(transform);
            transform.Parent = null;
            MarkDestroyed();
        }

        private void MarkDestroyed()
        {
            foreach (var behaviour in Components.OfType<MonoBehaviour>().Where(b => b.Awoken))
            {
                behaviour.Send("OnDestroy");
            }
            foreach (var component in Components)
            {
                Engine.Forget(component);
                component.IsDestroyed = true;
            }
            IsDestroyed = true;
            All.Remove(this);
            foreach (var child in transform.Children.ToList())
            {
                child.gameObject.MarkDestroyed();
            }
        }

        internal void DestroyComponent(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour is not null)
            {
                behaviour.enabled = false;
                if (behaviour.Awoken)
                    behaviour.Send("OnDestroy");
            }
            Engine.Forget(component);
            component.IsDestroyed = true;
            Components.Remove(component);
        }
    }
}
