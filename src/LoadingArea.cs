/*
 * Empty marker. CursorManager shows the loading cursor over any UI element beneath it.
 */
using UnityEngine;
public class LoadingArea : MonoBehaviour
{   
}
