// Stand-in for the Unity engine: GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every GameObject has a Transform; AddComponent&lt;RectTransform&gt;() swaps it for a
    /// RectTransform, as in Unity.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_KeepOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = (Transform)Engine.CreateComponent(this, typeof(Transform));
            Engine.Register(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get {
                // A destroyed object reads as inactive in this stub, whereas Unity throws a
                // MissingReferenceException when a destroyed GameObject is accessed.
                if (m_Destroyed)
                    return false;

                Transform current = m_Transform;
                while (!ReferenceEquals(current, null)) {
                    if (!current.m_GameObject.m_ActiveSelf)
                        return false;
                    current = current.m_Parent;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;

            m_ActiveSelf = value;
            Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Duplicates are allowed. Null serialised fields are filled as Unity's serializer does,
        /// then Awake and OnEnable run if the object is active in the hierarchy.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
                throw new ArgumentException("AddComponent: '" + componentType + "' is not a component type that can be added.");

            if (componentType == typeof(RectTransform)) {
                if (!(m_Transform is RectTransform))
                    ReplaceTransform();
                return m_Transform;
            }
            if (componentType == typeof(Transform))
                return m_Transform;

            // Only the first type each RequireComponent attribute names, m_Type0, is read and
            // added if missing, whereas Unity also adds the second and third types such an
            // attribute can name.
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (!m_Components.Exists(c => required.m_Type0.IsInstanceOfType(c) && !c.m_Destroyed))
                    AddComponent(required.m_Type0);
            }

            Component component = Engine.CreateComponent(this, componentType);
            SerializedData.FillDefaults(component);

            MonoBehaviour behaviour = component as MonoBehaviour;
            if (!ReferenceEquals(behaviour, null))
                Engine.Refresh(behaviour);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components) {
                if (component is T && !component.m_Destroyed)
                    return (T)(object)component;
            }
            return default(T);
        }

        /// <summary>
        /// This object and its parents upwards; only objects active in the hierarchy count.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            Transform current = m_Transform;
            while (!ReferenceEquals(current, null)) {
                GameObject go = current.m_GameObject;
                if (go.activeInHierarchy) {
                    T found = go.GetComponent<T>();
                    if (found != null)
                        return found;
                }
                current = current.m_Parent;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        /// <summary>
        /// This object and all its descendants, depth first; without includeInactive, objects
        /// that are not active in the hierarchy are left out.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return;

            CollectComponents(found);
            foreach (Transform child in m_Transform.m_Children)
                child.m_GameObject.CollectInChildren(found, includeInactive);
        }

        internal void CollectComponents<T>(List<T> found)
        {
            foreach (Component component in m_Components) {
                if (component is T && !component.m_Destroyed)
                    found.Add((T)(object)component);
            }
        }

        // A RectTransform takes the Transform's place: same parent, sibling index, children and
        // local values.
        internal void ReplaceTransform()
        {
            Transform old = m_Transform;
            RectTransform rect = (RectTransform)Engine.CreateComponent(this, typeof(RectTransform), false);

            rect.m_Parent = old.m_Parent;
            if (!ReferenceEquals(old.m_Parent, null)) {
                List<Transform> siblings = old.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            rect.m_Children.AddRange(old.m_Children);
            foreach (Transform child in rect.m_Children)
                child.m_Parent = rect;
            rect.m_LocalPosition = old.m_LocalPosition;
            rect.m_LocalRotation = old.m_LocalRotation;
            rect.m_LocalScale = old.m_LocalScale;

            m_Components[m_Components.IndexOf(old)] = rect;
            m_Transform = rect;
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
        }
    }
}
