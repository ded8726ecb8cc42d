// Stand-in for the Unity engine: UnityEngine.SceneManagement (SceneManager, Scene).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int m_BuildIndex;

        internal Scene(int buildIndex)
        {
            m_BuildIndex = buildIndex;
        }

        /// <summary>
        /// -1 before any scene was loaded.
        /// </summary>
        public int buildIndex
        {
            get { return m_BuildIndex; }
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene(Engine.activeSceneBuildIndex);
        }

        /// <summary>
        /// The scene loads at the end of the current frame (see EngineHost.LoadScene for the
        /// steps).
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (!Engine.HasScene(sceneBuildIndex)) {
                Debug.LogError("Scene with build index: " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }

            Engine.RequestSceneLoad(sceneBuildIndex);
        }
    }
}
