/*
 * Debug helper that writes a random entry from texts into this object's Text. This happens when R
 * is released, on enable when onEnable is set, and when Pop is called while onPop is set.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DebugRandomText : MonoBehaviour
{
    public bool onEnable = false;
    public bool onPop = false;

    public List<string> texts = new List<string>();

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
        // Requires a Text component on the same GameObject.
        GetComponent<Text>().text = texts.GetRandom();
    }
}
