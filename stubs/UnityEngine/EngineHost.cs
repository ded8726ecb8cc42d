// Stand-in for the Unity engine: EngineHost, the host's entry points (not Unity API).
using System;

namespace UnityEngine
{
    /// <summary>
    /// The player program and the tests register scenes, run frames and pass on input here.
    /// </summary>
    public static class EngineHost
    {
        /// <summary>
        /// The builder creates the scene's GameObjects; their Awake and OnEnable run as they are
        /// added or activated, Start on the next frame.
        /// </summary>
        public static void RegisterScene(int buildIndex, Action build)
        {
            Engine.RegisterScene(buildIndex, build);
        }

        /// <summary>
        /// Loads right now: destroys every object not kept by DontDestroyOnLoad, sets the active
        /// scene, resets Time.timeSinceLevelLoad and calls the builder.
        /// </summary>
        public static void LoadScene(int buildIndex)
        {
            Engine.LoadScene(buildIndex);
        }

        /// <summary>
        /// One frame: time advances; pending Starts; Update; coroutines waiting on null,
        /// WaitForSeconds, an AsyncOperation or another coroutine; Invokes due; LateUpdate;
        /// WaitForEndOfFrame coroutines; pending Destroys; a pending SceneManager.LoadScene; then
        /// this frame's input edges end.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Engine.Frame(deltaTime);
        }

        /// <summary>
        /// Frames of step unscaled seconds until seconds have passed (the last one shorter if
        /// needed).
        /// </summary>
        public static void Run(float seconds, float step)
        {
            if (step <= 0f)
                throw new ArgumentException("step must be positive.");

            double left = seconds;
            while (left > 1e-6) {
                float dt = (float)Math.Min(step, left);
                Frame(dt);
                left -= dt;
            }
        }

        /// <summary>
        /// For tests: destroys every object (DontDestroyOnLoad ones too; OnDestroy runs), clears
        /// pending work and input, puts Time back to 0 with timeScale 1 and the quit flag off.
        /// Registered scene builders stay.
        /// </summary>
        public static void Reset()
        {
            Engine.Reset();
        }

        /// <summary>
        /// Set by Application.Quit.
        /// </summary>
        public static bool QuitRequested
        {
            get { return Engine.quitRequested; }
        }

        /// <summary>
        /// The key goes down on the next frame, is held during it, and comes up on the frame
        /// after.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        public static void SetKey(KeyCode key, bool held)
        {
            Input.SetKey(key, held);
        }

        public static void SetMouseButton(int button, bool held)
        {
            Input.SetMouseButton(button, held);
        }

        /// <summary>
        /// Rests the pointer on the UI object (null: on nothing), at its position.
        /// </summary>
        public static void Point(GameObject target)
        {
            UI.GraphicRaycaster.pointed = target;
            if (target != null)
                Input.mousePosition = target.transform.position;
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.mousePosition = position;
        }

        public static void SetAxis(string axisName, float value)
        {
            Input.SetAxis(axisName, value);
        }
    }
}
