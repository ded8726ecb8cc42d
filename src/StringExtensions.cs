/*
 * Strips accent marks from strings and can reduce them to plain letters and digits.
 */
using UnityEngine;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

public static class StringExtensions
{
    public static string azAZ09(this string str, string regexAllowSpecial = "")
    {
        // Diacritics are removed first, so "Café!" keeps its e and gives "Cafe". regexAllowSpecial
        // goes into the character class as is.
        return Regex.Replace(str.removeDiacritics(), @"[^a-zA-Z0-9" + regexAllowSpecial + "]+", string.Empty);
    }

    public static string removeDiacritics(this string str)
    {
        // FormD splits é into e plus a combining mark. The loop drops the mark, and FormC
        // recomposes what remains.
        var normalizedString = str.Normalize(NormalizationForm.FormD);
        var stringBuilder = new StringBuilder();

        for (int i = 0; i < normalizedString.Length; i++)
        {
            char c = normalizedString[i];
            if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                stringBuilder.Append(c);
        }

        return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
    }

    public static bool IsNullOrEmpty(this string str)
    {
        return str == null || str == string.Empty;
    }
}
