// Stand-in for the Unity engine: live objects, messages, deferred destruction, scene loads and frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Engine
    {
        // Live objects and behaviours in creation order; destroyed ones are swept out after each
        // batch of destruction.
        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_NotStarted = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_Updaters = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_LateUpdaters = new List<MonoBehaviour>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly Dictionary<int, Action> s_SceneBuilders = new Dictionary<int, Action>();

        // While Instantiate copies a tree, no messages are sent.
        static int s_Suspended;
        static int s_PendingSceneLoad = -1;

        internal static int activeSceneBuildIndex = -1;
        internal static bool quitRequested;

        internal static void Register(GameObject go)
        {
            s_GameObjects.Add(go);
        }

        internal static Component CreateComponent(GameObject go, Type type, bool attach = true)
        {
            GameObject previous = Component.s_Constructing;
            Component.s_Constructing = go;
            Component component;
            try {
                component = (Component)Activator.CreateInstance(type, true);
            } finally {
                Component.s_Constructing = previous;
            }
            component.m_GameObject = go;

            if (attach)
                go.m_Components.Add(component);

            MonoBehaviour behaviour = component as MonoBehaviour;
            if (!ReferenceEquals(behaviour, null)) {
                s_NotStarted.Add(behaviour);
                if (Messages.Find(type, "Update") != null)
                    s_Updaters.Add(behaviour);
                if (Messages.Find(type, "LateUpdate") != null)
                    s_LateUpdaters.Add(behaviour);
            }
            return component;
        }

        internal static void Suspend()
        {
            s_Suspended++;
        }

        internal static void Resume()
        {
            s_Suspended--;
        }

        /// <summary>
        /// Brings one behaviour's messages up to date with its object's state: Awake on the first
        /// activation, then OnEnable or OnDisable when "enabled and active in the hierarchy"
        /// changes. Coroutines end when the object leaves the hierarchy's active part.
        /// </summary>
        internal static void Refresh(MonoBehaviour behaviour)
        {
            if (s_Suspended > 0 || behaviour.m_Destroyed)
                return;

            GameObject go = behaviour.m_GameObject;
            if (!behaviour.m_Awakened) {
                if (!go.activeInHierarchy)
                    return;
                behaviour.m_Awakened = true;
                Messages.Send(behaviour, "Awake");
                if (behaviour.m_Destroyed)
                    return;
            }

            bool active = go.activeInHierarchy;
            bool on = active && behaviour.m_Enabled;
            if (on && !behaviour.m_OnEnableCalled) {
                behaviour.m_OnEnableCalled = true;
                Messages.Send(behaviour, "OnEnable");
            } else if (!on && behaviour.m_OnEnableCalled) {
                behaviour.m_OnEnableCalled = false;
                Messages.Send(behaviour, "OnDisable");
            }

            if (!active)
                Coroutines.StopAll(behaviour);
        }

        /// <summary>
        /// Refresh for every behaviour of the object and its descendants, parents first.
        /// </summary>
        internal static void RefreshTree(GameObject go)
        {
            if (s_Suspended > 0 || go.m_Destroyed)
                return;

            foreach (Component component in go.m_Components.ToArray()) {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (!ReferenceEquals(behaviour, null))
                    Refresh(behaviour);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                RefreshTree(child.m_GameObject);
        }

        internal static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in s_GameObjects) {
                if (!go.activeInHierarchy)
                    continue;

                T asT = go as T;
                if (!ReferenceEquals(asT, null))
                    found.Add(asT);
                else
                    go.CollectComponents(found);
            }
            return found.ToArray();
        }

        // Destruction

        internal static void ScheduleDestroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed || obj.m_DestroyPending)
                return;

            obj.m_DestroyPending = true;
            s_PendingDestroy.Add(obj);
        }

        internal static void FlushDestroys()
        {
            while (s_PendingDestroy.Count > 0) {
                Object obj = s_PendingDestroy[0];
                s_PendingDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
            Sweep();
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;

            GameObject go = obj as GameObject;
            if (!ReferenceEquals(go, null)) {
                DestroyGameObject(go);
                return;
            }

            if (obj is Transform) {
                obj.m_DestroyPending = false;
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }

            Component component = obj as Component;
            if (!ReferenceEquals(component, null)) {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (!ReferenceEquals(behaviour, null)) {
                    if (behaviour.m_OnEnableCalled) {
                        behaviour.m_OnEnableCalled = false;
                        Messages.Send(behaviour, "OnDisable");
                    }
                    if (behaviour.m_Awakened)
                        Messages.Send(behaviour, "OnDestroy");
                }
                MarkDestroyed(component);
                component.m_GameObject.m_Components.Remove(component);
                return;
            }

            obj.m_Destroyed = true;
        }

        /// <summary>
        /// OnDisable for the whole tree, then OnDestroy for the behaviours that were ever awake;
        /// then every object in it compares equal to null.
        /// </summary>
        static void DestroyGameObject(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(root, tree);

            foreach (GameObject go in tree) {
                foreach (Component component in go.m_Components.ToArray()) {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (!ReferenceEquals(behaviour, null) && behaviour.m_OnEnableCalled) {
                        behaviour.m_OnEnableCalled = false;
                        Messages.Send(behaviour, "OnDisable");
                    }
                }
            }
            foreach (GameObject go in tree) {
                foreach (Component component in go.m_Components.ToArray()) {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (!ReferenceEquals(behaviour, null) && behaviour.m_Awakened && !behaviour.m_Destroyed)
                        Messages.Send(behaviour, "OnDestroy");
                }
            }

            Transform parent = root.transform.m_Parent;
            if (!ReferenceEquals(parent, null))
                parent.m_Children.Remove(root.transform);
            root.transform.m_Parent = null;

            foreach (GameObject go in tree) {
                foreach (Component component in go.m_Components)
                    MarkDestroyed(component);
                go.m_Destroyed = true;
            }
        }

        static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.m_Children)
                CollectTree(child.m_GameObject, tree);
        }

        static void MarkDestroyed(Component component)
        {
            component.m_Destroyed = true;
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (!ReferenceEquals(behaviour, null)) {
                Coroutines.StopAll(behaviour);
                Invokes.CancelAll(behaviour);
            }
        }

        static void Sweep()
        {
            s_GameObjects.RemoveAll(go => go.m_Destroyed);
            s_NotStarted.RemoveAll(b => b.m_Destroyed);
            s_Updaters.RemoveAll(b => b.m_Destroyed);
            s_LateUpdaters.RemoveAll(b => b.m_Destroyed);
        }

        // Scenes

        internal static void RegisterScene(int buildIndex, Action build)
        {
            s_SceneBuilders[buildIndex] = build;
        }

        internal static bool HasScene(int buildIndex)
        {
            return s_SceneBuilders.ContainsKey(buildIndex);
        }

        internal static void RequestSceneLoad(int buildIndex)
        {
            s_PendingSceneLoad = buildIndex;
        }

        /// <summary>
        /// Destroys every root object not kept by DontDestroyOnLoad (with its children), then lets
        /// the registered builder create the scene.
        /// </summary>
        internal static void LoadScene(int buildIndex)
        {
            Action build;
            // In this stub, a build index with no registered builder throws ArgumentException.
            // Unity's scene loading logs an error instead and loads nothing.
            if (!s_SceneBuilders.TryGetValue(buildIndex, out build))
                throw new ArgumentException("No scene is registered for build index " + buildIndex + ".");

            s_PendingSceneLoad = -1;
            FlushDestroys();
            foreach (GameObject go in s_GameObjects.ToArray()) {
                if (!go.m_Destroyed && ReferenceEquals(go.transform.m_Parent, null) && !go.m_KeepOnLoad)
                    DestroyGameObject(go);
            }
            Sweep();

            activeSceneBuildIndex = buildIndex;
            Time.timeSinceLevelLoad = 0f;
            build();
        }

        // Frames

        internal static void Frame(float deltaTime)
        {
            // A frame here sends only Start, Update and LateUpdate, and resumes coroutines and
            // invokes. Unlike Unity's player loop, there is no FixedUpdate step, no physics and no
            // rendering pass.
            Input.BeginFrame();
            Time.Advance(deltaTime);

            RunStarts();
            RunUpdates(s_Updaters, "Update");
            Coroutines.Resume(false);
            Invokes.RunDue();
            RunUpdates(s_LateUpdaters, "LateUpdate");
            Coroutines.Resume(true);

            // Pending destroys run only at this point, after the end-of-frame coroutines. So an
            // object destroyed earlier in the frame is not yet marked destroyed when those
            // coroutines resume. Unity carries out Destroy before rendering, which comes ahead of
            // WaitForEndOfFrame.
            FlushDestroys();
            if (s_PendingSceneLoad >= 0)
                LoadScene(s_PendingSceneLoad);

            Input.EndFrame();
        }

        // Start comes once, before the first Update, for behaviours that are enabled and active;
        // behaviours that Start itself creates get theirs in the same pass.
        static void RunStarts()
        {
            while (true) {
                bool startedAny = false;
                foreach (MonoBehaviour behaviour in s_NotStarted.ToArray()) {
                    if (behaviour.m_Started || behaviour.m_Destroyed || !behaviour.m_OnEnableCalled)
                        continue;

                    behaviour.m_Started = true;
                    startedAny = true;
                    IEnumerator routine = Messages.Send(behaviour, "Start") as IEnumerator;
                    if (routine != null)
                        behaviour.StartCoroutine(routine);
                }

                s_NotStarted.RemoveAll(b => b.m_Started || b.m_Destroyed);
                if (!startedAny)
                    return;
            }
        }

        static void RunUpdates(List<MonoBehaviour> behaviours, string message)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray()) {
                if (behaviour.m_Started && behaviour.m_OnEnableCalled && !behaviour.m_Destroyed)
                    Messages.Send(behaviour, message);
            }
        }

        /// <summary>
        /// Destroys everything, DontDestroyOnLoad objects too, and clears all pending work; the
        /// scene builders stay registered.
        /// </summary>
        internal static void Reset()
        {
            // OnDestroy may create objects again; a few rounds clear those too.
            for (int round = 0; round < 10 && s_GameObjects.Count > 0; round++) {
                foreach (GameObject go in s_GameObjects.ToArray()) {
                    if (!go.m_Destroyed && ReferenceEquals(go.transform.m_Parent, null))
                        DestroyGameObject(go);
                }
                Sweep();
            }

            foreach (Object obj in s_PendingDestroy)
                obj.m_Destroyed = true;
            s_PendingDestroy.Clear();
            s_NotStarted.Clear();
            s_Updaters.Clear();
            s_LateUpdaters.Clear();
            s_GameObjects.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            s_PendingSceneLoad = -1;
            activeSceneBuildIndex = -1;
            quitRequested = false;
            Input.Reset();
            UI.GraphicRaycaster.pointed = null;
            Time.Reset();
        }
    }
}
