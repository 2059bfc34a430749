// Stand-in for Unity's UnityEngine.Transform and RectTransform (engine stand-in; Unity is not rebuilt here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// Local position, rotation and scale; world values are composed through the parents.
    public class Transform : Component, IEnumerable
    {
        internal Transform parentRaw;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal void CopyLocal(Transform other)
        {
            localPosition = other.localPosition;
            localRotation = other.localRotation;
            localScale = other.localScale;
        }

        #region Hierarchy

        public Transform parent
        {
            get => parentRaw;
            set => SetParent(value, true);
        }

        public Transform root => parentRaw is null ? this : parentRaw.root;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (!parent)
            {
                parent = null;
            }
            for (Transform p = parent; p is not null; p = p.parentRaw)
            {
                if (p == this)
                {
                    return;
                }
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            parentRaw?.children.Remove(this);
            parentRaw = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = parent is null ? scale : Divide(scale, parent.lossyScale);
            }
            Engine.Refresh(gameObject);
        }

        public void SetSiblingIndex(int index)
        {
            // A transform with no parent is left where it is, unlike Unity, which reorders root
            // objects within the scene.
            if (parentRaw is not null)
            {
                parentRaw.children.Remove(this);
                parentRaw.children.Insert(Mathf.Clamp(index, 0, parentRaw.children.Count), this);
            }
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        #endregion

        #region World values

        public Vector3 position
        {
            get => parentRaw is null ? localPosition : parentRaw.TransformPoint(localPosition);
            set => localPosition = parentRaw is null ? value : parentRaw.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentRaw is null ? localRotation : parentRaw.rotation * localRotation;
            set => localRotation = parentRaw is null ? value : Quaternion.Inverse(parentRaw.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        /// Scale in the world, ignoring rotation.
        public Vector3 lossyScale => parentRaw is null ? localScale : Vector3.Scale(parentRaw.lossyScale, localScale);

        /// <summary>
        /// up has only a getter here, unlike Unity, where setting it rotates the transform.
        /// </summary>
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentRaw is null ? p : parentRaw.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentRaw is null ? point : parentRaw.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        #endregion
    }

    /// The UI's transform; anchoredPosition is the local x and y.
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
