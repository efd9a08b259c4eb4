// Stand-in for Unity's UnityEngine.GameObject (the engine cannot run here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A node of the scene: its components (a RectTransform first) and its own active flag.
    /// </summary>
    public sealed class GameObject : Object
    {
        /// <summary>
        /// Keeps the object's components with its transform always at index 0 and its own active
        /// flag, and walks the transform tree to work out activeInHierarchy, bring each component's
        /// Awake/OnEnable/OnDisable up to date through Sync, collect components depth first, and
        /// duplicate or tear down a subtree.
        /// </summary>
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;

        public GameObject(string name = "New Game Object")
        {
            nameValue = name;
            Engine.objects.Add(this);
            // Every new object gets a RectTransform here, where Unity gives a plain Transform.
            Attach(typeof(RectTransform));
        }

        public Transform transform => (Transform)components[0];

        public bool activeSelf => active;

        public bool activeInHierarchy => !destroyed && active && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);

        internal GameObject Root => transform.parentT is null ? this : transform.parentT.gameObject.Root;

        /// <summary>Activates or deactivates; components below get Awake/OnEnable/OnDisable as their state changes.</summary>
        public void SetActive(bool value)
        {
            active = value;
            if (!Engine.building)
            {
                Refresh();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Outside a scene build, an active object's new component gets Awake and OnEnable at once.</summary>
        public Component AddComponent(Type componentType)
        {
            Component c = Attach(componentType);
            if (!Engine.building)
            {
                c.Sync();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        /// <summary>This object's and its descendants' components, depth first.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                found.AddRange(components.OfType<T>());
                foreach (Transform child in transform.children)
                {
                    child.gameObject.Collect(found, includeInactive);
                }
            }
        }

        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Engine.components.Add(c);
            return c;
        }

        internal void Refresh()
        {
            foreach (Component c in components.ToArray())
            {
                c.Sync();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Refresh();
            }
        }

        internal GameObject Duplicate(Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(nameValue) { active = active };
            copy.transform.Attach(parent);
            map[this] = copy;
            foreach (Component c in components)
            {
                map[c] = c is Transform ? copy.transform : copy.Attach(c.GetType());
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Duplicate(copy.transform, map);
            }
            return copy;
        }

        internal void DestroyTree()
        {
            if (destroyed)
            {
                return;
            }
            components.Skip(1).ToList().ForEach(c => c.Remove());
            transform.children.ToList().ForEach(child => child.gameObject.DestroyTree());
            transform.Attach(null);
            transform.destroyed = true;
            destroyed = true;
            Engine.components.Remove(transform);
            Engine.objects.Remove(this);
        }
    }
}
