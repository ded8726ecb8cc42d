// Stand-in for the Unity engine: the UI graphics Graphic, Text and Image (nothing is drawn).
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        static Material defaultGraphicMaterial;

        Material m_Material;

        public Color color { get; set; } = Color.white;

        /// <summary>A graphic with no material of its own reads the shared default material.</summary>
        public Material material
        {
            get
            {
                if (m_Material != null)
                    return m_Material;
                if (defaultGraphicMaterial == null)
                    defaultGraphicMaterial = new Material();
                return defaultGraphicMaterial;
            }
            set { m_Material = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Text : Graphic
    {
        string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public Font font { get; set; }
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }
}
