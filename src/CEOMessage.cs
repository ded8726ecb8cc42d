/*
 * Holds one CEO message from scenario data; Preprocess fills productTypeEnum from productType, and
 * the importer numbers generatedID by list position.
 */
using System;

[System.Serializable]
public class CEOMessage
{
    public int generatedID;

    public string productType;
    public ProductType productTypeEnum;
    public int missingTEUThreshold;
    public string title;
    public string message;

    public void Preprocess()
    {
        try
        {
            productTypeEnum = (ProductType)Enum.Parse(typeof(ProductType), productType);
        }
        catch (ArgumentException){}
    }
}
