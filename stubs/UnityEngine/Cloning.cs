// Stand-in for the Unity engine: Object.Instantiate.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Cloning
    {
        /// <summary>
        /// A GameObject (or a component's GameObject) is cloned with its whole tree: new
        /// components, their serialised fields copied, references into the tree pointing at the
        /// clones. The clone is a root named "...(Clone)"; its Awake and OnEnable run once it is
        /// complete, if it is active. For a component, the clone's matching component comes back.
        /// </summary>
        internal static Object Instantiate(Object original)
        {
            GameObject sourceRoot = original as GameObject;
            Component sourceComponent = original as Component;
            if (!ReferenceEquals(sourceComponent, null))
                sourceRoot = sourceComponent.gameObject;

            if (ReferenceEquals(sourceRoot, null))
                return CloneAsset(original);

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject cloneRoot;
            Engine.Suspend();
            try {
                cloneRoot = CloneTree(sourceRoot, null, map);
                foreach (KeyValuePair<Object, Object> pair in map) {
                    Component source = pair.Key as Component;
                    if (ReferenceEquals(source, null) || source is Transform)
                        continue;
                    SerializedData.CopyFields(source, pair.Value, map);
                    SerializedData.FillDefaults(pair.Value);
                }
            } finally {
                Engine.Resume();
            }

            cloneRoot.name = sourceRoot.name + "(Clone)";
            Engine.RefreshTree(cloneRoot);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name);
            clone.m_ActiveSelf = source.m_ActiveSelf;
            if (source.transform is RectTransform)
                clone.ReplaceTransform();
            map[source] = clone;

            Transform from = source.transform;
            Transform to = clone.transform;
            map[from] = to;
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_LocalRotation = from.m_LocalRotation;
            to.m_LocalScale = from.m_LocalScale;
            RectTransform rect = from as RectTransform;
            if (!ReferenceEquals(rect, null))
                ((RectTransform)to).m_SizeDelta = rect.m_SizeDelta;
            if (!ReferenceEquals(parent, null)) {
                to.m_Parent = parent;
                parent.m_Children.Add(to);
            }

            foreach (Component component in source.m_Components) {
                if (component is Transform || component.m_Destroyed)
                    continue;

                Component copy = Engine.CreateComponent(clone, component.GetType());
                Behaviour behaviour = component as Behaviour;
                if (!ReferenceEquals(behaviour, null))
                    ((Behaviour)copy).m_Enabled = behaviour.m_Enabled;
                map[component] = copy;
            }

            foreach (Transform child in from.m_Children)
                CloneTree(child.m_GameObject, to, map);
            return clone;
        }

        // Assets (materials, sprites, ...): a new object with the same data.
        static Object CloneAsset(Object original)
        {
            Object clone = original.CloneMembers();
            clone.m_Destroyed = false;
            clone.m_DestroyPending = false;
            SerializedData.CopyFields(original, clone, new Dictionary<Object, Object>());
            clone.name = original.name + "(Clone)";
            return clone;
        }
    }
}
