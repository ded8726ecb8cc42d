/*
 * Extension methods that set a UI Text to a localized string. Tag overloads read
 * Localization.GetText, and unit overloads pass a value to Localization.GetValue. The Uppercase
 * and Lowercase variants then apply culture-sensitive ToUpper or ToLower to the result.
 */
using UnityEngine;
using UnityEngine.UI;

public static class TextExtension
{
    public static void Localize(this Text text, LocalizationUnit unit, int value)
    {
        // An int is formatted with "N0" first, giving group separators and no decimals in the
        // current culture, e.g. 12345 becomes "12,345" under en-US.
        text.text = Localization.GetValue(unit, value.ToString("N0"));
    }

    public static void Localize(this Text text, LocalizationUnit unit, float value)
    {
        // A float is passed unformatted, so its digits depend on the float overload of GetValue.
        text.text = Localization.GetValue(unit, value);
    }

    public static void Localize(this Text text, LocalizationUnit unit, string value)
    {
        // A string value is passed through as is.
        text.text = Localization.GetValue(unit, value);
    }


    public static void Localize(this Text text, LocalizationTag tag)
    {
        text.text = Localization.GetText(tag);
    }

    public static void LocalizeUppercase(this Text text, LocalizationTag tag)
    {
        // Uppercasing happens after lookup, so translations keep their own mixed-case source text.
        text.text = Localization.GetText(tag).ToUpper();
    }

    public static void LocalizeUppercase(this Text text, LocalizationUnit unit, int value)
    {
        text.text = Localization.GetValue(unit, value.ToString("N0")).ToUpper();
    }

    public static void LocalizeUppercase(this Text text, LocalizationUnit unit, float value)
    {
        text.text = Localization.GetValue(unit, value).ToUpper();
    }

    public static void LocalizeUppercase(this Text text, LocalizationUnit unit, string value)
    {
        text.text = Localization.GetValue(unit, value).ToUpper();
    }


    public static void LocalizeLowercase(this Text text, LocalizationTag tag)
    {
        // Lowercasing also follows the current culture's rules.
        text.text = Localization.GetText(tag).ToLower();
    }

    public static void LocalizeLowercase(this Text text, LocalizationUnit unit, int value)
    {
        text.text = Localization.GetValue(unit, value.ToString("N0")).ToLower();
    }

    public static void LocalizeLowercase(this Text text, LocalizationUnit unit, float value)
    {
        text.text = Localization.GetValue(unit, value).ToLower();
    }

    public static void LocalizeLowercase(this Text text, LocalizationUnit unit, string value)
    {
        text.text = Localization.GetValue(unit, value).ToLower();
    }
}
