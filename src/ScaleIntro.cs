/*
 * Snaps local scale to startScale on each enable, then every frame moves it a speed-based share of
 * the way toward targetScale.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleIntro : MonoBehaviour
{
    [Header("Settings")]
    public Vector3 startScale = Vector3.one;
    public Vector3 targetScale = Vector3.one;
    public float speed = 1;
    
    void OnEnable()
    {
        transform.localScale = startScale;
    }

    void Update()
    {
        transform.localScale += (targetScale - transform.localScale) * speed.safeDelta();
    }
}
