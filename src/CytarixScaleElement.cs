/*
 * Sets the local scale to one of three stored vectors as the mode changes. Write buttons capture
 * the current scale into a slot and Load buttons apply one, so each state can be posed by hand in
 * the editor.
 */
using UnityEngine;

public class CytarixScaleElement : CytarixBaseElement
{
    /// <summary>
    /// These default to zero, so a mode whose scale was never written shrinks the object to
    /// nothing.
    /// </summary>
    public Vector3 normalScale;
    public Vector3 highlightScale;
    public Vector3 shadowScale;
    [Buttons("Write Normal", "WriteNormal", "Write Highlight", "WriteHighlight", "Write Shadow", "WriteShadow")]
    public Nothing writeBtns;
    [Buttons("Load Normal", "LoadNormal", "Load Highlight", "LoadHighlight", "Load Shadow", "LoadShadow")]
    public Nothing loadBtns;

    public void WriteNormal()
    {
        normalScale = transform.localScale;
    }
    public void WriteHighlight()
    {
        highlightScale = transform.localScale;
    }
    public void WriteShadow()
    {
        shadowScale = transform.localScale;
    }

    public void LoadNormal()
    {
        transform.localScale = normalScale;
    }
    public void LoadHighlight()
    {
        transform.localScale = highlightScale;
    }
    public void LoadShadow()
    {
        transform.localScale = shadowScale;
    }

    public override void OnDestroying()
    {
    }

    public override void OnHighlightRendering()
    {
        transform.localScale = highlightScale;
    }

    public override void OnInitialize()
    {
    }

    public override void OnNormalRendering()
    {
        transform.localScale = normalScale;
    }

    public override void OnShadowRendering()
    {
        transform.localScale = shadowScale;
    }
}
