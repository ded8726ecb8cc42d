// Stand-in for the Unity engine: Application. This is a player build, always playing.
namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>
        /// Raised for every Debug.Log* message.
        /// </summary>
        public static event LogCallback logMessageReceived;

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool runInBackground { get; set; }

        /// <summary>
        /// Asks the host to stop (EngineHost.QuitRequested).
        /// </summary>
        public static void Quit()
        {
            Engine.quitRequested = true;
        }

        internal static void CallLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
                handler(condition, stackTrace, type);
        }
    }
}
