/*
 * Debug helper that sets each listed GameObject active or inactive at random. This happens when R
 * is released, on enable when onEnable is set, and when Pop is called while onPop is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugRandomEnabler : MonoBehaviour
{
    public bool onEnable = false;
    public bool onPop = false;

    public List<GameObject> gameObjects = new List<GameObject>();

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
        foreach(GameObject go in gameObjects)
        {
            // Each object gets its own Randomg.Boolean() result.
            go.SetActive(Randomg.Boolean());
        }
    }
}
