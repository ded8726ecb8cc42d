// Stand-in for the Unity engine: the asset types (Sprite, Texture, Texture2D, RenderTexture, Font, Material, AudioClip).
// Each has a public parameterless constructor so a host can make blank placeholders; none holds
// image or sound data.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>A blank sprite is one unit square.</summary>
        public Bounds bounds { get; } = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
    }

    public class Texture : Object
    {
        public Texture()
        {
            width = 1;
            height = 1;
        }

        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>A blank texture is white everywhere.</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            return Color.white;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture()
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
        }

        public void Release()
        {
        }
    }

    public class Font : Object
    {
    }

    /// <summary>Shader properties are kept by name; nothing is drawn.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        /// <summary>A colour never set reads as transparent black.</summary>
        public Color GetColor(string name)
        {
            Color color;
            return colors.TryGetValue(name, out color) ? color : default(Color);
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public void SetTexture(string name, Texture value)
        {
            textures[name] = value;
        }
    }

    public class AudioClip : Object
    {
        /// <summary>Length in seconds; a blank clip lasts one second.</summary>
        public float length { get; } = 1f;
    }
}
