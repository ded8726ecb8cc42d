// Stand-in for the Unity engine: Transform and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position, rotation and scale relative to the parent; the world values compose the
    /// parents' translation, rotation and scale.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        /// <summary>
        /// Setting the parent keeps the world position, rotation and scale, like SetParent.
        /// </summary>
        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        /// <summary>
        /// Keeps the world position, rotation and scale (Unity's worldPositionStays = true); the
        /// object becomes the last child of its new parent.
        /// </summary>
        public void SetParent(Transform p)
        {
            if (ReferenceEquals(p, m_Parent))
                return;

            for (Transform check = p; !ReferenceEquals(check, null); check = check.m_Parent) {
                if (ReferenceEquals(check, this)) {
                    Debug.LogError("Cannot make '" + name + "' a child of itself or of one of its children.");
                    return;
                }
            }

            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;

            if (!ReferenceEquals(m_Parent, null))
                m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (!ReferenceEquals(p, null))
                p.m_Children.Add(this);

            position = worldPosition;
            rotation = worldRotation;
            Vector3 parentScale = ReferenceEquals(p, null) ? Vector3.one : p.lossyScale;
            m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));

            Engine.RefreshTree(gameObject);
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        /// <summary>
        /// Walks the children as they were when the walk began.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }

        /// <summary>
        /// A root object reports 0.
        /// </summary>
        public int GetSiblingIndex()
        {
            // Unity gives a root object its place among the scene's root objects instead of 0.
            return ReferenceEquals(m_Parent, null) ? 0 : m_Parent.m_Children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // For a root object this stub does nothing, so SetAsFirstSibling and SetAsLastSibling
            // on a root do nothing either, unlike Unity, which reorders the scene's root objects.
            if (ReferenceEquals(m_Parent, null))
                return;

            List<Transform> siblings = m_Parent.m_Children;
            siblings.Remove(this);
            if (index < 0)
                index = 0;
            if (index > siblings.Count)
                index = siblings.Count;
            siblings.Insert(index, this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            if (!ReferenceEquals(m_Parent, null))
                SetSiblingIndex(m_Parent.m_Children.Count - 1);
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            get { return ReferenceEquals(m_Parent, null) ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = ReferenceEquals(m_Parent, null) ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(m_Parent, null) ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = ReferenceEquals(m_Parent, null) ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        /// <summary>
        /// The product of the scales up to the root (exact while no parent is rotated).
        /// </summary>
        public Vector3 lossyScale
        {
            get {
                Vector3 scale = m_LocalScale;
                for (Transform p = m_Parent; !ReferenceEquals(p, null); p = p.m_Parent)
                    scale = new Vector3(scale.x * p.m_LocalScale.x, scale.y * p.m_LocalScale.y, scale.z * p.m_LocalScale.z);
                return scale;
            }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 local = m_LocalRotation * Scale(position, m_LocalScale) + m_LocalPosition;
            return ReferenceEquals(m_Parent, null) ? local : m_Parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 local = ReferenceEquals(m_Parent, null) ? position : m_Parent.InverseTransformPoint(position);
            local = Quaternion.Inverse(m_LocalRotation) * (local - m_LocalPosition);
            return new Vector3(Divide(local.x, m_LocalScale.x), Divide(local.y, m_LocalScale.y), Divide(local.z, m_LocalScale.z));
        }

        /// <summary>
        /// Rotation and scale, no translation.
        /// </summary>
        public Vector3 TransformVector(Vector3 vector)
        {
            Vector3 local = m_LocalRotation * Scale(vector, m_LocalScale);
            return ReferenceEquals(m_Parent, null) ? local : m_Parent.TransformVector(local);
        }

        static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        static float Divide(float value, float by)
        {
            return by == 0f ? 0f : value / by;
        }
    }

    /// <summary>
    /// Plain values: anchoredPosition is the local position's x and y (anchors and pivot at the
    /// centre); nothing is laid out.
    /// </summary>
    public class RectTransform : Transform
    {
        internal Vector2 m_SizeDelta;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }
    }
}
