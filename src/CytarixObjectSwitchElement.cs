/*
 * Shows one set of GameObjects per mode: each hook deactivates the other two lists, then activates
 * its own. Write buttons record which direct children are active, and Load buttons run the hooks
 * so that a set can be previewed in the editor.
 */
using System.Collections.Generic;
using UnityEngine;

public class CytarixObjectSwitchElement : CytarixBaseElement
{
    public List<GameObject> normalObjects;
    public List<GameObject> highlightObjects;
    public List<GameObject> shadowObjects;

    [Buttons("Write Normal", "WriteNormal", "Write Highlight", "WriteHighlight", "Write Shadow", "WriteShadow")]
    public Nothing writeBtns;
    [Buttons("Load Normal", "LoadNormal", "Load Highlight", "LoadHighlight", "Load Shadow", "LoadShadow")]
    public Nothing loadBtns;

    /// <summary>
    /// Appends without clearing, so writing twice lists the same children twice; inactive children
    /// and deeper descendants are not added.
    /// </summary>
    public void WriteNormal()
    {
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                normalObjects.Add(child.gameObject);
            }
        }
    }
    public void WriteHighlight()
    {
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                highlightObjects.Add(child.gameObject);
            }
        }
    }
    public void WriteShadow()
    {
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                shadowObjects.Add(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Runs the same hook as the mode switch, so preview and play share one code path.
    /// </summary>
    public void LoadNormal()
    {
        OnNormalRendering();
    }
    public void LoadHighlight()
    {
        OnHighlightRendering();
    }
    public void LoadShadow()
    {
        OnShadowRendering();
    }

    public override void OnDestroying()
    {
    }

    /// <summary>
    /// Activation comes last, so an object in several lists ends up active. For example, an object
    /// in both the normal and highlight lists is turned off by the first loop and back on by the
    /// third.
    /// </summary>
    public override void OnHighlightRendering()
    {
        foreach( var child in normalObjects )
            child.SetActive(false);
        foreach (var child in shadowObjects)
            child.SetActive(false);
        foreach (var child in highlightObjects)
            child.SetActive(true);
    }

    public override void OnInitialize()
    {
    }

    public override void OnNormalRendering()
    {
        foreach (var child in highlightObjects)
            child.SetActive(false);
        foreach (var child in shadowObjects)
            child.SetActive(false);
        foreach (var child in normalObjects)
            child.SetActive(true);
    }

    public override void OnShadowRendering()
    {
        foreach (var child in normalObjects)
            child.SetActive(false);
        foreach (var child in highlightObjects)
            child.SetActive(false);
        foreach (var child in shadowObjects)
            child.SetActive(true);
    }
    
}
