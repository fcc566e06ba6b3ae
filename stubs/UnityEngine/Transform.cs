// Stand-in for UnityEngine.Transform: local and world position, rotation and scale over the parent
// chain, children in sibling order, Find by name or path, SetParent keeping the world pose.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentValue;

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => parentValue;
            set => SetParent(value, true);
        }

        public Transform root => parentValue == null ? this : parentValue.root;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);

        public Quaternion rotation
        {
            get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
            set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
        }

        public Vector3 position
        {
            get => parentValue == null ? localPosition : parentValue.TransformPoint(localPosition);
            set => localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        /// <summary>
        /// This property is read-only here, unlike Unity, where localEulerAngles can also be set.
        /// </summary>
        public Vector3 localEulerAngles => localRotation.eulerAngles;

        /// <summary>Setting it turns the x axis onto the value (by the shortest rotation).</summary>
        public Vector3 right
        {
            get => rotation * Vector3.right;
            set
            {
                Vector3 d = value.normalized;
                Vector3 axis = Vector3.Cross(Vector3.right, d);
                float angle = (float)(System.Math.Acos(System.Math.Clamp(d.x, -1f, 1f)) * 180.0 / System.Math.PI);
                rotation = axis.sqrMagnitude > 1e-12f ? Quaternion.AngleAxis(angle, axis)
                    : d.x < 0 ? Quaternion.AngleAxis(180f, Vector3.up) : Quaternion.identity;
            }
        }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentValue) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            parentValue?.children.Remove(this);
            parentValue = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                rotation = rot;
                position = pos;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            if (!gameObject.isAsset) EngineLoop.HierarchyActivationChanged(gameObject, wasActive);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public int GetSiblingIndex() => parentValue == null ? 0 : parentValue.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            // A transform with no parent keeps its place here, unlike Unity, where a root
            // transform is reordered among the scene's root objects.
            if (parentValue == null) return;
            List<Transform> list = parentValue.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>Turns by angle degrees around axis, taken in the object's own frame (the only Space the game names).</summary>
        public void Rotate(Vector3 axis, float angle, Space relativeTo) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    /// <summary>
    /// Unity's Space also has World; only Self exists here, and Rotate ignores the argument.
    /// </summary>
    public enum Space { Self }
}
