// Stand-in for the Unity engine: coroutines (Coroutine and the yield instructions) and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Handle of a running coroutine; yielding it waits until it ends.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        // Nested IEnumerators run on top of the one that yielded them.
        internal readonly Stack<IEnumerator> m_Routines = new Stack<IEnumerator>();
        internal object m_Waiting;
        internal int m_WaitFrame;
        internal float m_WaitUntil;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routines.Push(routine);
        }
    }

    /// <summary>
    /// Waits in scaled time: it never ends while Time.timeScale is 0.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// An operation that finishes on its own; a coroutine that yields it waits until isDone.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        volatile bool m_IsDone;

        internal AsyncOperation()
        {
        }

        /// <summary>
        /// This stub keeps only isDone. Unity's AsyncOperation also has progress, priority,
        /// allowSceneActivation and a completed event.
        /// </summary>
        public bool isDone
        {
            get { return m_IsDone; }
        }

        internal void MarkDone()
        {
            m_IsDone = true;
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) {
                Debug.LogError("Coroutine couldn't be started because the routine is null.");
                return null;
            }
            if (!owner.gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }

            Coroutine coroutine = new Coroutine(owner, routine);
            s_Running.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void Stop(Coroutine coroutine)
        {
            if (coroutine.m_Done)
                return;

            coroutine.m_Done = true;
            s_Running.Remove(coroutine);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            for (int i = s_Running.Count - 1; i >= 0; i--) {
                Coroutine coroutine = s_Running[i];
                if (ReferenceEquals(coroutine.m_Owner, owner)) {
                    coroutine.m_Done = true;
                    s_Running.RemoveAt(i);
                }
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine coroutine in s_Running)
                coroutine.m_Done = true;
            s_Running.Clear();
        }

        /// <summary>
        /// Resumes the coroutines whose wait is over: after Update for everything but
        /// WaitForEndOfFrame, at the end of the frame for WaitForEndOfFrame.
        /// </summary>
        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine coroutine in s_Running.ToArray()) {
                if (coroutine.m_Done)
                    continue;
                if ((coroutine.m_Waiting is WaitForEndOfFrame) != endOfFrame)
                    continue;
                if (endOfFrame || IsReady(coroutine))
                    Step(coroutine);
            }
        }

        static bool IsReady(Coroutine coroutine)
        {
            object waiting = coroutine.m_Waiting;

            Coroutine other = waiting as Coroutine;
            if (other != null)
                return other.m_Done;

            if (Time.frameCount <= coroutine.m_WaitFrame)
                return false;

            if (waiting is WaitForSeconds)
                return Time.time >= coroutine.m_WaitUntil;

            AsyncOperation operation = waiting as AsyncOperation;
            if (operation != null)
                return operation.isDone;

            return true;
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Step(Coroutine coroutine)
        {
            while (!coroutine.m_Done) {
                IEnumerator routine = coroutine.m_Routines.Peek();
                bool moved;
                try {
                    moved = routine.MoveNext();
                } catch (Exception e) {
                    Debug.LogException(e);
                    Stop(coroutine);
                    return;
                }

                if (coroutine.m_Done)
                    return;

                if (!moved) {
                    coroutine.m_Routines.Pop();
                    if (coroutine.m_Routines.Count == 0) {
                        Stop(coroutine);
                        return;
                    }
                    continue;
                }

                object current = routine.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null) {
                    coroutine.m_Routines.Push(nested);
                    continue;
                }

                coroutine.m_Waiting = current;
                coroutine.m_WaitFrame = Time.frameCount;
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null)
                    coroutine.m_WaitUntil = Time.time + wait.m_Seconds;
                return;
            }
        }
    }

    internal static class Invokes
    {
        sealed class Pending
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal float time;
        }

        static readonly List<Pending> s_Pending = new List<Pending>();

        internal static void Add(MonoBehaviour owner, string methodName, float delay)
        {
            if (Messages.Find(owner.GetType(), methodName) == null) {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }

            Pending pending = new Pending();
            pending.owner = owner;
            pending.methodName = methodName;
            pending.time = Time.time + delay;
            s_Pending.Add(pending);
        }

        internal static void CancelAll(MonoBehaviour owner)
        {
            s_Pending.RemoveAll(p => ReferenceEquals(p.owner, owner));
        }

        internal static void Clear()
        {
            s_Pending.Clear();
        }

        internal static void RunDue()
        {
            foreach (Pending pending in s_Pending.ToArray()) {
                if (!s_Pending.Contains(pending) || Time.time < pending.time)
                    continue;

                s_Pending.Remove(pending);
                if (!pending.owner.m_Destroyed)
                    Messages.Call(pending.owner, Messages.Find(pending.owner.GetType(), pending.methodName));
            }
        }
    }
}
