// Stand-in for UnityEngine.Transform and RectTransform (Unity engine is not available here): hierarchy and real TRS composition.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parentField == null ? localPosition : parentField.TransformPoint(localPosition);
            set => localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentField == null ? localRotation : parentField.rotation * localRotation;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 lossyScale => parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Transform parent { get => parentField; set => SetParent(value); }
        public Transform root => parentField == null ? this : parentField.root;
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 worldPosition = position, worldScale = lossyScale, s = p == null ? Vector3.one : p.lossyScale;
            Quaternion worldRotation = rotation;
            Detach();
            parentField = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScale = new Vector3(worldScale.x / s.x, worldScale.y / s.y, worldScale.z / s.z);
            }
            if (p != null && p.go.isPrefab && !go.isPrefab)
            {
                // Parented under a prefab: joins that asset.
                foreach (GameObject part in Subtree())
                {
                    part.isPrefab = true;
                    Engine.scene.RemoveAll(o => o == part || o is Component c && c.go == part);
                }
            }
            go.RefreshTree();
        }

        internal void Detach()
        {
            parentField?.children.Remove(this);
            parentField = null;
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t?.children.Find(c => c.name == part);
            }
            return t;
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, position);
            return parentField == null ? p : parentField.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(localRotation) * ((parentField == null ? position : parentField.InverseTransformPoint(position)) - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        internal List<GameObject> Subtree()
        {
            var all = new List<GameObject> { go };
            for (int i = 0; i < all.Count; i++)
            {
                all[i].transform.children.ForEach(c => all.Add(c.go));
            }
            return all;
        }

        internal void HandOver(Transform to)
        {
            to.localPosition = localPosition;
            to.localRotation = localRotation;
            to.localScale = localScale;
            to.parentField = parentField;
            if (parentField != null)
            {
                parentField.children[parentField.children.IndexOf(this)] = to;
            }
            to.children.AddRange(children);
            children.ForEach(c => c.parentField = to);
        }
    }

    // The parent rect counts as zero-sized: the anchored position is the local x/y.
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }
}
