// Stand-in for the Unity engine: Component and Behaviour.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        // Set while GameObject.AddComponent constructs a component, so a constructor body
        // already sees its gameObject.
        internal static GameObject s_Constructing;

        internal GameObject m_GameObject;

        public Component()
        {
            m_GameObject = s_Constructing;
        }

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        internal override string GetName()
        {
            return m_GameObject != null ? m_GameObject.name : "";
        }

        internal override void SetName(string value)
        {
            m_GameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        /// <summary>
        /// Depth first, this object first, whether active or not; only children active in the
        /// hierarchy count.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            if (!m_GameObject.activeInHierarchy)
                return m_GameObject.GetComponent<T>();
            T[] found = m_GameObject.GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        /// <summary>
        /// This object and its parents upwards; only objects active in the hierarchy count.
        /// </summary>
        public T[] GetComponentsInParent<T>()
        {
            List<T> found = new List<T>();
            Transform current = transform;
            while (!ReferenceEquals(current, null)) {
                GameObject go = current.gameObject;
                if (go.activeInHierarchy)
                    go.CollectComponents(found);
                current = current.parent;
            }
            return found.ToArray();
        }

        /// <summary>
        /// Calls the named method (private ones too) on every MonoBehaviour of this object, unless
        /// the object is inactive; logs an error when no component has it.
        /// </summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            if (m_GameObject.activeInHierarchy) {
                foreach (Component component in m_GameObject.m_Components.ToArray()) {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (ReferenceEquals(behaviour, null) || behaviour.m_Destroyed)
                        continue;

                    MethodInfo method = Messages.Find(behaviour.GetType(), methodName);
                    if (method != null) {
                        received = true;
                        Messages.Call(behaviour, method);
                    }
                }
            }

            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        /// <summary>
        /// Toggling a MonoBehaviour on an active object sends OnEnable or OnDisable.
        /// </summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set {
                if (m_Enabled == value)
                    return;

                m_Enabled = value;
                MonoBehaviour behaviour = this as MonoBehaviour;
                if (!ReferenceEquals(behaviour, null))
                    Engine.Refresh(behaviour);
            }
        }
    }
}
