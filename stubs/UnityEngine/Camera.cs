// Stand-in for the Unity engine: Camera (nothing is rendered).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first camera that is enabled on an active object, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.gameObject.activeInHierarchy)
                        return camera;
                }
                return null;
            }
        }

        public Color backgroundColor { get; set; } = Color.black;
        public RenderTexture targetTexture { get; set; }

        public void Render()
        {
        }

        /// <summary>World and screen coordinates are the same here: there is no projection.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }
}
