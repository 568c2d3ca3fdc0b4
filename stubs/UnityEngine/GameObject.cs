// Stand-in for UnityEngine.GameObject (Unity engine is not available here): components, activation, hierarchy searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeField = true;
        internal bool isPrefab;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            isPrefab = prefab;
            if (!prefab)
            {
                Engine.scene.Add(this);
            }
            AddRaw(typeof(Transform));
        }

        /// <summary>
        /// Any int is kept as the layer here, while Unity accepts only 0 to 31 and reports an error
        /// for other values.
        /// </summary>
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeField;
        public bool activeInHierarchy => !isPrefab && ActiveChain;
        internal bool ActiveChain => activeField && (transform.parentField == null || transform.parentField.go.ActiveChain);

        public void SetActive(bool value)
        {
            activeField = value;
            RefreshTree();
        }

        internal void RefreshTree() => transform.Subtree().ForEach(go => go.RefreshBehaviours());

        internal void RefreshBehaviours()
        {
            foreach (Component c in components.ToArray())
            {
                (c as Behaviour)?.Refresh();
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Exists(r.requiredComponent.IsInstanceOfType))
                {
                    AddComponent(r.requiredComponent);
                }
            }
            Component c = AddRaw(type);
            (c as Behaviour)?.Refresh();
            return c;
        }

        internal Component AddRaw(Type type)
        {
            Component c = components.Count > 0 && typeof(Transform).IsAssignableFrom(type) ? transform : null;
            if (c is RectTransform || type == typeof(Transform) && c != null)
            {
                return c;
            }
            var added = (Component)Activator.CreateInstance(type, true);
            added.go = this;
            if (c != null)
            {
                ((Transform)c).HandOver((Transform)added);
                c.DestroyNow();
            }
            components.Insert(c == null ? components.Count : 0, added);
            if (!isPrefab)
            {
                Engine.scene.Add(added);
            }
            return added;
        }

        public T GetComponent<T>()
        {
            T[] found = GetComponents<T>();
            return found.Length > 0 ? found[0] : default;
        }

        public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

        internal void CollectInChildren<T>(List<T> into)
        {
            if (ActiveChain)
            {
                into.AddRange(GetComponents<T>());
                transform.children.ForEach(child => child.go.CollectInChildren(into));
            }
        }

        internal override void DestroyNow()
        {
            transform.Detach();
            foreach (GameObject go in transform.Subtree())
            {
                // Last first, so the Transform goes last.
                while (go.components.Count > 0)
                {
                    go.components[go.components.Count - 1].DestroyNow();
                }
                go.destroyed = true;
                Engine.scene.Remove(go);
            }
        }
    }
}
