/*
 * Renders a pooled order letter, choosing its sticker and logo by the order's product type.
 * Opening it hands it to OrderLettersUI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OrderLetter : MonoBehaviour
{
    [HideInInspector] public Order order;
    public Image productTypeSticker;
    public Image productTypeLogo;
    public List<Sprite> productTypeStickers;
    public List<Sprite> productTypeLogos;

    public void Setup(Order order)
    {
        this.order = order;
        
        // Both sprite lists are indexed by the product type's enum value, so they must hold an
        // entry for each value, in enum order. Otherwise the indexer throws.
        productTypeLogo.sprite = productTypeLogos[(int)order.productTypeEnum];
        productTypeSticker.sprite = productTypeStickers[(int)order.productTypeEnum];
    }

    public void OpenLetter()
    {
        OrderLettersUI.Get().OpenLetter(this);
    }
}
