// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A destroyed object compares equal to null and tests false, while the C# reference stays
    /// valid, as in Unity.
    /// </summary>
    public class Object
    {
        string m_Name = "";

        internal bool m_Destroyed;
        internal bool m_DestroyPending;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_Name;
        }

        internal virtual void SetName(string value)
        {
            m_Name = value;
        }

        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && !exists.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (ReferenceEquals(y, null))
                return x.m_Destroyed;
            if (ReferenceEquals(x, null))
                return y.m_Destroyed;
            return false;
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
                return false;
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// The object goes at the end of the current frame (or of the next one, when called
        /// between frames).
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.ScheduleDestroy(obj);
        }

        /// <summary>
        /// Works on root objects only, as in Unity; the whole hierarchy under the root stays.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component)
                go = ((Component)target).gameObject;
            if (ReferenceEquals(go, null))
                return;

            if (!ReferenceEquals(go.transform.parent, null)) {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }

            go.m_KeepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (ReferenceEquals(original, null))
                throw new ArgumentException("The Object you want to instantiate is null.");

            return (T)Cloning.Instantiate(original);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// Only objects active in the hierarchy are found; disabled components on them are.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.FindObjectsOfType<T>();
        }

        internal Object CloneMembers()
        {
            return (Object)MemberwiseClone();
        }
    }
}
