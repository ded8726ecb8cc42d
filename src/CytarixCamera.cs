/*
 * Renders the attached Camera by hand each frame into one of four screen-sized textures chosen by
 * CytarixManager.mode, then composites them to the screen. Start caches the Camera and builds the
 * textures. Update rebuilds them when the screen size changes, which it checks only while
 * isRegularUpdate is set, and points targetTexture at the mode's texture. LateUpdate renders and
 * OnPostRender clears the target. OnRenderImage stores the frame and blits colorRender through a
 * material.
 */
using UnityEngine;

public class CytarixCamera : MonoBehaviour
{

    public RenderTexture highlightMap;
    public RenderTexture shadowMap;
    public RenderTexture colorRender;
    public RenderTexture outputBlit;

    public Material cytarixMaterial;
    public Material cytarixSimpleMaterial;

    Camera camera;

    // Use this for initialization
    void Start()
    {
        camera = GetComponent<Camera>();
        UpdateRenderTextures();
    }

    /// <summary>
    /// Releases the old textures before making new ones, then rebinds every material slot, since
    /// the materials still point at the released objects.
    /// </summary>
    void UpdateRenderTextures()
    {
        if(highlightMap != null)
            highlightMap.Release();
        if( shadowMap != null )
            shadowMap.Release();
        if( colorRender != null )
            colorRender.Release();
        if( outputBlit != null )
            outputBlit.Release();
        highlightMap = new RenderTexture(Screen.width, Screen.height, 0, RenderTextureFormat.Default);
        shadowMap    = new RenderTexture(Screen.width, Screen.height, 0, RenderTextureFormat.Default);
        colorRender  = new RenderTexture(Screen.width, Screen.height, 0, RenderTextureFormat.Default);
        outputBlit   = new RenderTexture(Screen.width, Screen.height, 0, RenderTextureFormat.Default);
        cytarixMaterial.SetTexture("_MainTex", colorRender);
        cytarixSimpleMaterial.SetTexture("_MainTex", colorRender);
        cytarixMaterial.SetTexture("_LightMap", highlightMap);
        cytarixMaterial.SetTexture("_ShadowMap", shadowMap);
    }

    void Update()
    {
        if( CytarixManager.isRegularUpdate )
        {
            // highlightMap stands in for all four sizes, since the four textures are always
            // created together.
            if (Screen.width != highlightMap.width || Screen.height != highlightMap.height)
            {
                UpdateRenderTextures();
            }
        }

        switch (CytarixManager.mode)
        {
            case CytarixMode.NORMAL:
                camera.targetTexture = colorRender;
                break;
            case CytarixMode.HIGHLIGHT:
                camera.targetTexture = highlightMap;
                break;
            case CytarixMode.SHADOW:
                camera.targetTexture = shadowMap;
                break;
            default:
                break;
        }
    }

    void LateUpdate()
    {
        camera.Render();
    }

    private void OnPostRender()
    {
        camera.targetTexture = null;
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // With rendering off, whatever colorRender last held goes to the screen unchanged.
        if (!CytarixManager.cytarixRenderingEnabled)
        {
            Graphics.Blit(colorRender, destination);
            return;
        }

        switch (CytarixManager.mode)
        {
            case CytarixMode.NORMAL:
                Graphics.Blit(source, colorRender);
                break;
            case CytarixMode.HIGHLIGHT:
                Graphics.Blit(source, highlightMap);
                break;
            case CytarixMode.SHADOW:
                Graphics.Blit(source, shadowMap);
                break;
            default:
                break;
        }

        // Only cytarixMaterial has the highlight and shadow maps bound, so the simple material
        // composites the color frame alone.
        if (!CytarixManager.useHighQuality)
            Graphics.Blit(colorRender, destination, cytarixSimpleMaterial);
        else
            Graphics.Blit(colorRender, destination, cytarixMaterial);
    }
}
