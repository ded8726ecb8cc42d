/*
 * A singleton that raycasts the UI under the mouse every frame, then swaps the cursor texture and
 * plays click sounds to match what is hovered. Update derives four flags (close, action, info,
 * loading) from components on or above the first hit, and passes the hovered tooltip area to
 * TooltipManager when one exists. Each setter calls UpdateCursor only when its flag actually
 * changes. UpdateCursor then picks a single texture by a fixed priority. The cursor is set to
 * loading at initialization and cleared again in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

#pragma warning disable 0618

public class CursorManager : SingletonBehaviour<CursorManager>
{
    [Header("State")]
    public GameObject currentObject;
    public bool isLoading = false;
    public bool isClose = false;
    public bool isAction = false;
    public bool isInfo = false;

    /// <summary>
    /// Rebuilt in every Update with the current mouse position, so it holds the most recent frame's
    /// pointer data.
    /// </summary>
    public PointerEventData PointerEventData;

    [Header("References")]
    public Vector2 cursorHotspot;

    public Texture2D loadingCursor;
    public Texture2D closeCursor;
    public Texture2D defaultCursor;
    public Texture2D actionCursor;
    public Texture2D informedActionCursor;
    public Texture2D infoCursor;

    public GraphicRaycaster Raycaster;
    public EventSystem EventSystem;

    public List<AudioClip> clicks;
    public List<AudioClip> closeClicks;

    protected override void OnDestroying ()
    {
    }

    protected override void OnEnabling ()
    {
    }

    protected override void OnInitialize ()
    {
        SetLoading(true);
    }
    
    void Start ()
    {
        SetLoading(false);
    }

    void Update ()
    {
        PointerEventData = new PointerEventData(EventSystem);
        PointerEventData.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>();
        Raycaster.Raycast(PointerEventData, results);
        // Click sounds read the flags left from the previous frame, because the flags are only
        // recalculated further down. A release over a close area plays from closeClicks; a release
        // over any other actionable element plays from clicks.
        if(Input.GetMouseButtonUp(0))
        {
            if(isClose || isAction)
            {
                if(isClose)
                {
                    SFXManager.PlayPitchyRandom(closeClicks);
                }
                else
                {
                    SFXManager.PlayPitchyRandom(clicks);
                }
            }
        }
        // With nothing under the pointer, all flags drop and the tooltip manager, if present, is
        // told that nothing is hovered.
        if(results.Count == 0)
        {
            SetClose(false);
            SetAction(false);
            SetInfo(false);
            SetLoading(false);
            if(SingletonBehaviour<TooltipManager>.Exists())
            {
                SingletonBehaviour<TooltipManager>.Get().SetMouseClear();
            }
        }
        else
        {
            bool close = false;
            bool action = false;
            bool info = false;
            bool loading = false;
            // Only the first raycast hit is examined.
            currentObject = results[0].gameObject;
            Selectable selectable = currentObject.GetComponentInParent<Selectable>();
            if(selectable && selectable.IsInteractable())
            {
                action = true;
                // Close requires CloseArea on the hit object itself, not on a parent, and it only
                // counts when an interactable Selectable is found at or above that object.
                close = currentObject.GetComponent<CloseArea>() != null;
            }
            // The Checkbox lookup only runs when no interactable Selectable was found.
            if(!action)
            {
                Checkbox checkbox = currentObject.GetComponentInParent<Checkbox>();
                action = (checkbox && checkbox.interactable);
            }
            if(SingletonBehaviour<TooltipManager>.Exists())
            {
                BaseTooltipArea tooltipArea = currentObject.GetComponentInParent<BaseTooltipArea>();
                SingletonBehaviour<TooltipManager>.Get().SetMouseHovering(tooltipArea);
                // Info needs a tooltip area whose GetText returns non-empty text. When
                // TooltipManager does not exist, info stays false.
                info = tooltipArea != null && tooltipArea.GetText() != null && tooltipArea.GetText().Length > 0;
            }
            loading = currentObject.GetComponentInParent<LoadingArea>() != null;
            
            // Several setters may each call UpdateCursor in one frame. Every call reads all four
            // flags, so the last call leaves the correct texture.
            SetClose(close);
            SetAction(action);
            SetInfo(info);
            SetLoading(loading);
        }
    }

    public void SetLoading (bool state)
    {
        if(isLoading != state)
        {
            isLoading = state;
            UpdateCursor();
        }
    }
    
    public void SetClose (bool state)
    {
        if(isClose != state)
        {
            isClose = state;
            UpdateCursor();
        }
    }
    
    public void SetAction (bool state)
    {
        if(isAction != state)
        {
            isAction = state;
            UpdateCursor();
        }
    }
    
    public void SetInfo (bool state)
    {
        if(isInfo != state)
        {
            isInfo = state;
            UpdateCursor();
        }
    }

    /// <summary>
    /// Example: hovering an interactable button that has tooltip text sets action and info, which
    /// gives informedActionCursor. If a LoadingArea sits above that button, loading takes
    /// precedence.
    /// </summary>
    private void UpdateCursor()
    {
        if(isLoading)
        {
            Cursor.SetCursor(loadingCursor, cursorHotspot, CursorMode.Auto);
        }
        else if(isClose)
        {
            Cursor.SetCursor(closeCursor, cursorHotspot, CursorMode.Auto);
        }
        else if(isAction)
        {
            Cursor.SetCursor(isInfo ? informedActionCursor : actionCursor, cursorHotspot, CursorMode.Auto);
        }
        else if(isInfo)
        {
            Cursor.SetCursor(infoCursor, cursorHotspot, CursorMode.Auto);
        }
        else
        {
            Cursor.SetCursor(defaultCursor, cursorHotspot, CursorMode.Auto);
        }
    }
}
