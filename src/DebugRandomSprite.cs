/*
 * Debug helper that puts a random entry from sprites onto this object's Image. This happens when R
 * is released, on enable when onEnable is set, and when Pop is called while onPop is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugRandomSprite : MonoBehaviour
{
    public bool onEnable = false;
    public bool onPop = false;

    public List<Sprite> sprites = new List<Sprite>();

    private void Update ()
    {
        if(Input.GetKeyUp(KeyCode.R))
        {
            DoRandom();
        }
    }

    void OnEnable ()
    {
        if(onEnable)
        {
            DoRandom();
        }
    }

    void Pop ()
    {
        if(onPop)
        {
            DoRandom();
        }
    }

    private void DoRandom()
    {
        // Requires an Image component on the same GameObject.
        GetComponent<Image>().sprite = sprites.GetRandom();
    }
}
