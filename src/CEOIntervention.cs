/*
 * Holds one CEO intervention from scenario data; Preprocess converts the productType string into
 * productTypeEnum, and an unknown name leaves the enum unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class CEOIntervention
{
    public string productType;
    public int cost;
    public int CO2;
    public string title;
    public string message;

    [NonSerialized]
    public ProductType productTypeEnum;

    public void Preprocess()
    {
        try
        {
            productTypeEnum = (ProductType)Enum.Parse(typeof(ProductType), productType);
        }
        catch (ArgumentException){}
    }
}
