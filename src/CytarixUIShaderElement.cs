/*
 * Splits rendering into per-frame passes and recolours UI images to match each pass.
 * CytarixManager runs once per frame: it applies cheat key toggles, then picks a CytarixMode and
 * publishes it through static properties, along with an elapsed-time value and an isRegularUpdate
 * flag. In high quality it cycles HIGHLIGHT, NORMAL, SHADOW, NORMAL over four frames; otherwise
 * every frame is NORMAL. CytarixUIShaderElement keeps one colour per mode and writes the matching
 * colour into its Image material's "_ColorBlend" property.
 */
using UnityEngine;
using UnityEngine.UI;

public class CytarixManager : SingletonBehaviour<CytarixManager>
{
    /// <summary>
    /// Time to use for the current pass. On NORMAL frames of the four-frame cycle it adds up every
    /// frame since the last reset, which is two frames. On HIGHLIGHT and SHADOW frames, and
    /// whenever high quality is off, it equals that single frame's Time.deltaTime.
    /// </summary>
    public static float deltaTime { get; private set; }
    /// <summary>
    /// True only while mode is NORMAL, as set by SetMode.
    /// </summary>
    public static bool isRegularUpdate { get; private set; }
    public static CytarixMode mode { get; private set; }

    /// <summary>
    /// UpdateMode reads this static switch; usingHighQuality below only copies it for the
    /// inspector, once per Update.
    /// </summary>
    public static bool useHighQuality = true;
    static bool _cytarixRenderingEnabled = true;
    static bool _disableDuringEditing = false;

    [Header("State")]
    [ReadOnly]
    public int renderIndex;
    [ReadOnly]
    public CytarixMode currentMode;
    [ReadOnly]
    public float accumulativeDeltaTime;
    
    [Header("Editor")]
    public bool disableDuringEditing = true;
    public bool usingHighQuality = true;

    /// <summary>
    /// The cheat toggles are applied before the mode is chosen, so a toggle takes effect in the
    /// same frame.
    /// </summary>
    private void Update()
    {
        UpdateEnabled();
        UpdateMode();

        usingHighQuality = useHighQuality;
    }

    void UpdateEditor()
    {
        _disableDuringEditing = disableDuringEditing;
    }   

    public static bool cytarixRenderingEnabled
    {
        get
        {
            if (_disableDuringEditing)
            {
            }

            return _cytarixRenderingEnabled;
        }
    }

    public void SetHighQualityEnabled(bool enabled)
    {
        useHighQuality = enabled;
    }

    void UpdateEnabled()
    {
        if (CheatManager.cheatsEnabled)
        {
            // Ctrl+K without Shift toggles rendering, and Ctrl+Shift+K toggles high quality;
            // GetKeyUp makes each toggle fire once, on the frame K is released.
            if (Input.GetKey(KeyCode.LeftControl)
             && !Input.GetKey(KeyCode.LeftShift)  
             && Input.GetKeyUp(KeyCode.K))
            {
                _cytarixRenderingEnabled = !_cytarixRenderingEnabled;
            }

            if (Input.GetKey(KeyCode.LeftControl)
             && Input.GetKey(KeyCode.LeftShift)  
             && Input.GetKeyUp(KeyCode.K))
            {
                useHighQuality = !useHighQuality;
            }
        }
    }

    void UpdateMode()
    {
        if (cytarixRenderingEnabled)
        {
            if (!useHighQuality)
            {
                ResetDeltaTime();
                AddDeltaTime(Time.deltaTime);
                SetMode(CytarixMode.NORMAL);
            }
            else
            {
                // The index is incremented before the switch, so starting from 0 the first
                // high-quality frame is case 1. With four frames of 0.016 s each: case 1 resets to
                // 0.016 (HIGHLIGHT), case 2 adds up to 0.032 (NORMAL), case 3 resets to 0.016
                // (SHADOW), and case 0 adds up to 0.032 (NORMAL).
                renderIndex = (renderIndex + 1) % 4;

                switch (renderIndex)
                {
                    case 0:
                        AddDeltaTime(Time.deltaTime);
                        SetMode(CytarixMode.NORMAL);
                        break;

                    case 1:
                        ResetDeltaTime();
                        AddDeltaTime(Time.deltaTime);
                        SetMode(CytarixMode.HIGHLIGHT);
                        break;

                    case 2:
                        AddDeltaTime(Time.deltaTime);
                        SetMode(CytarixMode.NORMAL);
                        break;

                    case 3:
                        ResetDeltaTime();
                        AddDeltaTime(Time.deltaTime);
                        SetMode(CytarixMode.SHADOW);
                        break;
                }
            }
        }
        else
        {
            // With rendering disabled, every frame gets a fresh single-frame deltaTime and NORMAL
            // mode, as in low quality.
            ResetDeltaTime();
            AddDeltaTime(Time.deltaTime);

            SetMode(CytarixMode.NORMAL);
        }
    }

    void SetMode(CytarixMode mode)
    {
        currentMode = mode;
        CytarixManager.mode = mode;

        if (mode == CytarixMode.NORMAL)
        {
            isRegularUpdate = true;
        }
        else
        {
            isRegularUpdate = false;
        }
    }

    void ResetDeltaTime()
    {
        deltaTime = 0f;
        // accumulativeDeltaTime only mirrors the static value so it can be watched in the
        // inspector.
        accumulativeDeltaTime = deltaTime;
    }
    
    void AddDeltaTime(float time)
    {
        deltaTime += time;
        accumulativeDeltaTime = deltaTime;
    }

    protected override void OnDestroying()
    {
    }

    protected override void OnEnabling()
    {
    }

    protected override void OnInitialize()
    {   
    }
}

public class CytarixUIShaderElement : CytarixBaseElement
{
    [HideInInspector]
    public Image image;

    public Color normalColor;
    public Color highlightColor;
    public Color shadowColor;

    /// <summary>
    /// The entries come in pairs: a button label followed by the name of one of the Write methods
    /// below.
    /// </summary>
    [Buttons(new string[6] {
        "Write Normal",
        "WriteNormal",
        "Write Highlight",
        "WriteHighlight",
        "Write Shadow",
        "WriteShadow",
    })]
    public Nothing writeBtns;

    [Buttons(new string[6] {
        "Load Normal",
        "LoadNormal",
        "Load Highlight",
        "LoadHighlight",
        "Load Shadow",
        "LoadShadow",
    })]
    public Nothing loadBtns;

    /// <summary>
    /// Reads image.material, which after Awake is this element's own instance, and stores its
    /// current colour in the matching field.
    /// </summary>
    public void WriteNormal()
    {
        normalColor = image.material.GetColor("_ColorBlend");
    }

    public void WriteHighlight()
    {
        highlightColor = image.material.GetColor("_ColorBlend");
    }

    public void WriteShadow()
    {
        shadowColor = image.material.GetColor("_ColorBlend");
    }

    /// <summary>
    /// Load methods push a stored colour back onto the material, the same way the rendering methods
    /// below do.
    /// </summary>
    public void LoadNormal()
    {
        image.material.SetColor("_ColorBlend", normalColor);
    }

    public void LoadHighlight()
    {
        image.material.SetColor("_ColorBlend", highlightColor);
    }

    public void LoadShadow()
    {
        image.material.SetColor("_ColorBlend", shadowColor);
    }

    public override void OnDestroying()
    {
    }

    public override void OnHighlightRendering()
    {
        image.material.SetColor("_ColorBlend", highlightColor);
    }

    /// <summary>
    /// Each element gets its own material copy so setting "_ColorBlend" here does not recolour
    /// every Image sharing the asset. OnInitialize sets image first.
    /// </summary>
    public override void Awake()
    {
        OnInitialize();
        image.material = Instantiate(image.material);
    }

    public override void OnInitialize()
    {
        image = GetComponent<Image>();
    }

    public override void OnNormalRendering()
    {
        image.material.SetColor("_ColorBlend", normalColor);
    }

    public override void OnShadowRendering()
    {
        image.material.SetColor("_ColorBlend", shadowColor);
    }
}
