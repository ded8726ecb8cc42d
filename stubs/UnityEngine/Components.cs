// Stand-in for the Unity engine: the plain components CanvasGroup, SpriteRenderer, ParticleSystem and Collider2D.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class SpriteRenderer : Component
    {
        public Color color { get; set; } = Color.white;
    }

    /// <summary>No particles are made; the system only holds its settings.</summary>
    public class ParticleSystem : Component
    {
        float duration = 5f;

        public MainModule main { get { return new MainModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            /// <summary>Length of one cycle of the system, in seconds.</summary>
            public float duration
            {
                get { return system.duration; }
                set { system.duration = value; }
            }
        }
    }

    public class Collider2D : Behaviour
    {
    }
}
