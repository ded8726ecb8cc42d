/*
 * In Awake, fills a Text with the string for localizedText, uppercased, lowercased or unchanged
 * according to casing. It uses the assigned field, or a Text on the same object when none is set.
 * It does this only once, at Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    public Casing casing;
    public enum Casing
    {
        Uppercase,
        Lowercase,
        Normalcase
    }


    public Text textField;

    [EnumSubmenus("_")]
    public LocalizationTag localizedText;

    void Awake()
    {
        if (textField == null)
            textField = GetComponent<Text>();


        switch (casing)
        {
            case Casing.Uppercase:
                textField.LocalizeUppercase(localizedText);
                break;
            case Casing.Lowercase:
                textField.LocalizeLowercase(localizedText);
                break;
            case Casing.Normalcase:
                textField.Localize(localizedText);
                break;
        }
    }
}
