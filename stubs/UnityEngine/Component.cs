// Stand-in for Unity's UnityEngine.Component and Behaviour (the engine cannot run here).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Something attached to a GameObject. Keeps the engine's per-component state: Awake done,
    /// enabled (OnEnable sent), started.
    /// </summary>
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool live;
        [NonSerialized] internal bool started;

        public GameObject gameObject => go;

        public Transform transform => go.transform;

        internal override Object Owner => (Object)go ?? this;

        internal virtual bool Enabled => true;

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        /// <summary>
        /// Brings the messages up to date with the object's state: Awake the first time it is active,
        /// OnEnable when it becomes active and enabled, OnDisable when it stops being so.
        /// </summary>
        internal void Sync()
        {
            if (destroyed)
            {
                return;
            }
            if (!awoken && go.activeInHierarchy)
            {
                awoken = true;
                Engine.Send(this, "Awake");
            }
            bool wanted = awoken && !destroyed && Enabled && go.activeInHierarchy;
            if (wanted && !live)
            {
                live = true;
                Engine.Send(this, "OnEnable");
            }
            else if (!wanted && live)
            {
                live = false;
                Engine.Send(this, "OnDisable");
            }
            if (!go.activeInHierarchy)
            {
                (this as MonoBehaviour)?.StopAllCoroutines();
            }
        }

        internal void Remove()
        {
            if (destroyed || this is Transform)
            {
                return;
            }
            if (live)
            {
                live = false;
                Engine.Send(this, "OnDisable");
            }
            if (awoken)
            {
                Engine.Send(this, "OnDestroy");
            }
            (this as MonoBehaviour)?.StopAllCoroutines();
            destroyed = true;
            go.components.Remove(this);
            Engine.components.Remove(this);
        }
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                if (!Engine.building && !(go is null))
                {
                    Sync();
                }
            }
        }

        internal override bool Enabled => isEnabled;
    }
}
