/*
 * Swaps the sprite of imageComponent among three inspector sprites as the mode changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CytarixImageElement : CytarixBaseElement
{
    public Sprite normalSprite;
    public Sprite highlightSprite;
    public Sprite shadowSprite;

    public bool automaticSetup = true;

    [Buttons("Setup", "Setup")]
    public Nothing setup;

    public void Setup( )
    {
    }

    [HideInInspector]
    public Image imageComponent;

    /// <summary>
    /// Setup runs here only when automaticSetup is true; the Setup button calls the same method by
    /// hand either way.
    /// </summary>
    public override void OnInitialize()
    {
        if (!automaticSetup)
            return;

        Setup();
    }

    public override void OnDestroying()
    {
    }

    public override void OnHighlightRendering()
    {
        imageComponent.sprite = highlightSprite;
    }

    public override void OnNormalRendering()
    {
        imageComponent.sprite = normalSprite;
    }

    public override void OnShadowRendering()
    {
        imageComponent.sprite = shadowSprite;
    }
}
