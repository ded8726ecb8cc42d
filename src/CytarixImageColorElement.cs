/*
 * Holds an Image color for each mode and applies it when the mode changes. Inspector buttons copy
 * the Image's current color into a slot (Write) or apply a stored one (Load) while editing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CytarixImageColorElement : CytarixBaseElement
{
    public Color normalColor;
    public Color highlightColor;
    public Color shadowColor;
    /// <summary>
    /// Each pair gives a button label and the name of a method below; the Nothing field only
    /// carries the attribute.
    /// </summary>
    [Buttons("Write Normal", "WriteNormal", "Write Highlight", "WriteHighlight", "Write Shadow", "WriteShadow")]
    public Nothing writeBtns;
    [Buttons("Load Normal", "LoadNormal", "Load Highlight", "LoadHighlight", "Load Shadow", "LoadShadow")]
    public Nothing loadBtns;


    [HideInInspector]
    public Image image;


    public void WriteNormal()
    {
        normalColor = image.color;
    }
    public void WriteHighlight()
    {
        highlightColor = image.color;
    }
    public void WriteShadow()
    {
        shadowColor = image.color;
    }

    public void LoadNormal()
    {
        image.color = normalColor;
    }
    public void LoadHighlight()
    {
        image.color = highlightColor;
    }
    public void LoadShadow()
    {
        image.color = shadowColor;
    }

    public override void OnDestroying()
    {
    }

    public override void OnHighlightRendering()
    {
        image.color = highlightColor;
    }

    public override void OnInitialize()
    {
        // Write and Load use this reference too, so they work only after OnInitialize has found
        // the Image.
        image = GetComponent<Image>();
    }

    public override void OnNormalRendering()
    {
        image.color = normalColor;
    }

    public override void OnShadowRendering()
    {
        image.color = shadowColor;
    }
}
