/*
 * Base for components whose look follows the render mode: during play, Update reads CytarixManager
 * each frame and calls the hook for the current mode. Setup goes through OnDrawGizmosSelected,
 * which runs OnInitialize only while the serialized flag is false. Start in edit mode and Reset
 * clear the flag first, so OnInitialize runs again.
 */
using UnityEngine;

[ExecuteInEditMode]
public abstract class CytarixBaseElement : MonoBehaviour
{
    [HideInInspector]
    [SerializeField]
    bool baseElementInitialized = false;

    // Use this for initialization
    public virtual void Awake ()
    {
	}
	
	void Start ()
    {
        if( !Application.isPlaying && Application.isEditor )
        {
            baseElementInitialized = false;
            OnDrawGizmosSelected();
        }
    }

    void Reset( )
    {
        baseElementInitialized = false;
        OnDrawGizmosSelected();
    }

    void OnDestroy()
    {
        OnDestroying();
    }

    /// <summary>
    /// Last seen value of the manager's flag. Whenever it changes, the normal hook runs once, so
    /// switching rendering off restores the normal state before Update stops calling hooks.
    /// </summary>
    bool cytarixRenderingEnabled = false;
	// Update is called once per frame
	void Update ()
    {
		if(Application.isPlaying )
        {
            if( cytarixRenderingEnabled != CytarixManager.cytarixRenderingEnabled )
            {
                OnNormalRendering();
            }
            cytarixRenderingEnabled = CytarixManager.cytarixRenderingEnabled;

            if(!cytarixRenderingEnabled)
            {
                return;
            }
            switch (CytarixManager.mode)
            {
                case CytarixMode.NORMAL:
                    OnNormalRendering();
                    break;
                case CytarixMode.HIGHLIGHT:
                    OnHighlightRendering();
                    break;
                case CytarixMode.SHADOW:
                    OnShadowRendering();
                    break;
                default:
                    break;
            }
        }
	}

    void OnDrawGizmosSelected()
    {
        if (!baseElementInitialized)
        {
            baseElementInitialized = true;
            OnInitialize();
        }
    }

    public abstract void OnHighlightRendering();
    public abstract void OnShadowRendering();
    public abstract void OnNormalRendering();
    public abstract void OnInitialize();
    public abstract void OnDestroying();
}
