/*
 * Switches the Camera background color between three inspector colors as the mode changes;
 * OnInitialize caches that Camera from the same GameObject.
 */
using UnityEngine;

public class CytarixCameraElement : CytarixBaseElement {
    public Color normalBackgroundColor;
    public Color highlightBackgroundColor;
    public Color shadowBackgroundColor;

    [HideInInspector]
    public Camera camera;

    public override void OnDestroying()
    {
    }

    public override void OnHighlightRendering()
    {
        camera.backgroundColor = highlightBackgroundColor;
    }

    public override void OnInitialize()
    {
        // Every hook writes through this reference, so OnInitialize has to run before them.
        camera = GetComponent<Camera>();
    }

    public override void OnNormalRendering()
    {
        camera.backgroundColor = normalBackgroundColor;
    }

    public override void OnShadowRendering()
    {
        camera.backgroundColor = shadowBackgroundColor;
    }
}
