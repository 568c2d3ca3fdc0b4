// Stand-in for UnityEngine.Component and Behaviour (Unity engine is not available here): GameObject access, enabled and lifecycle.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        /// <summary>
        /// Any string is taken as a tag here, while Unity reports an error when a tag not defined
        /// in its Tag Manager is set or passed to CompareTag.
        /// </summary>
        public string tag { get => go.tag; set => go.tag = value; }

        public bool CompareTag(string tag) => go.tag == tag;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            go.CollectInChildren(found);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentField)
            {
                T[] found = t.go.ActiveChain ? t.GetComponents<T>() : new T[0];
                if (found.Length > 0)
                {
                    return found[0];
                }
            }
            return default;
        }

        internal override void DestroyNow()
        {
            destroyed = true;
            go.components.Remove(this);
            Engine.scene.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool enabledField = true;
        internal bool awoken;
        internal bool running;
        internal bool started;

        public bool enabled
        {
            get => enabledField;
            set
            {
                enabledField = value;
                Refresh();
            }
        }

        // Awake once when active, then OnEnable/OnDisable as enabled && activeInHierarchy changes.
        internal void Refresh()
        {
            if (!awoken && go.activeInHierarchy)
            {
                awoken = true;
                Messages.Send(this, "Awake");
            }
            if (!go.activeInHierarchy)
            {
                (this as MonoBehaviour)?.StopAll();
            }
            if (running != (enabledField && go.activeInHierarchy))
            {
                running = !running;
                Messages.Send(this, running ? "OnEnable" : "OnDisable");
            }
        }

        internal override void DestroyNow()
        {
            if (running)
            {
                running = false;
                Messages.Send(this, "OnDisable");
            }
            (this as MonoBehaviour)?.StopAll();
            if (awoken)
            {
                Messages.Send(this, "OnDestroy");
            }
            base.DestroyNow();
        }
    }
}
