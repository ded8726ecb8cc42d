using UnityEngine;

/// <summary>
/// The game's access to PlayerPrefs; values are stored as given.
/// </summary>
public static class OPrefs
{
    public static bool HasKey(string key) => PlayerPrefs.HasKey(key);

    /// <summary>
    /// A missing key gives 0.
    /// </summary>
    public static int GetInt(string key) => PlayerPrefs.GetInt(key);
    public static int GetInt(string key, int defaultValue) => PlayerPrefs.GetInt(key, defaultValue);

    /// <summary>
    /// A missing key gives the empty string, not null.
    /// </summary>
    public static string GetString(string key) => PlayerPrefs.GetString(key);

    public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
    public static void SetFloat(string key, float value) => PlayerPrefs.SetFloat(key, value);
    public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
}
