using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one product type's reliability as a bar sized relative to its frame. Setup sets the icon
/// and SetValue sets the fill.
/// </summary>
public class ReliabilityKPI : MonoBehaviour
{
    [Header("State")]
    [ReadOnly] public ProductType type;
    [ReadOnly] public float value;
    [Header("References")]
    public Image productType;
    public RectTransform reliabilityBar;
    public RectTransform reliabilityFrame;
    
    public void Setup(ProductType type)
    {
        this.type = type;
        productType.sprite = IconManager.GetProductIconLarge(type);
    }
    
    public void SetValue(float percent)
    {
        value = percent.clamp();
        // The bar's size is derived from the frame's size and the clamped value, so it follows the
        // frame if the frame is resized between calls.
        reliabilityBar.sizeDelta = reliabilityFrame.sizeDelta.timesx(value);
    }
}
