// Stand-in for the Unity engine: MonoBehaviour, the base of every script.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy are found by name (see
    /// Messages) and sent by the engine (see Engine and EngineHost.Frame).
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awakened;
        internal bool m_OnEnableCalled;
        internal bool m_Started;

        /// <summary>
        /// Runs the routine up to its first yield right away. On an inactive object nothing runs
        /// and null comes back, as in Unity.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine);
        }

        /// <summary>
        /// Stops a coroutine that this behaviour started; a handle from another behaviour is left
        /// running.
        /// </summary>
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_Owner == this)
                Coroutines.Stop(routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }

        /// <summary>
        /// Calls the named method (private ones too) after time seconds of scaled time.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Invokes.Add(this, methodName, time);
        }

        public void CancelInvoke()
        {
            Invokes.CancelAll(this);
        }
    }
}
