/*
 * Keeps a device licence record that is saved as JSON under one preferences key, signed with a
 * salted SHA-256 digest of its fields, and turned into a set of status flags. The DateTime fields
 * are not serialized, so their tick counts are kept as strings and rebuilt by DeserializeTicks
 * after loading. Load reads the JSON, rebuilds the times, compares the stored hash with the
 * current field values, then calls CheckLicence. CheckLicence refreshes the last-witnessed time
 * and the hash unless tampering was found, recomputes every flag and saves. Reset also ends in
 * Save, so both persist at once.
 */
using Newtonsoft.Json;
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

[System.Serializable]
public class LicenceCertificate
{
    private static string SALT = "SALT_PLACEHOLDER";
    private static string PREFS_KEY = "__licence__";

    /// <summary>
    /// Holds the Base64 SHA-256 digest of the licence key, not the key text itself.
    /// </summary>
    public string encodedKey;

    [Header("Names")]
    public string deviceName;
    public string deviceInfo;
    public string deviceID;
    public string licensedTo;

    [Header("Times")]
    public float offlineRemaining;
    /// <summary>
    /// JsonUtility skips this field, so only validatedTicks carries the value across a save and
    /// load.
    /// </summary>
    [NonSerialized] public DateTime validated;
    public string validatedTicks;

    [NonSerialized] public DateTime validUntil;
    public string validUntilTicks;

    [NonSerialized] public DateTime lastTimeWitnessed;
    public string lastTimeWitnessedTicks;

    /// <summary>
    /// Digest of GetHashData, written by UpdateHash and checked by IsLicenceTamperedWith.
    /// </summary>
    [HideInInspector] public string hash;

    [Header("Helpers")]
    public bool isOnlineAccessGranted;
    public bool isOfflineAccessGranted;

    public bool wasActivated;
    public bool isSameDevice;
    public bool isTampered;
    public bool isTimeValid;
    public bool isExpired;
    public bool isConnectionRequired;

    /// <summary>
    /// Neither saves nor re-signs. A later CheckLicence re-signs the new values through
    /// UpdateSecurity, but only while isTampered is false.
    /// </summary>
    public void SetNameKeyPair(string name, string key)
    {
        this.deviceName = name;
        this.encodedKey = HashLicenceKey(key);
    }

    /// <summary>
    /// A SHA-256 digest is 32 bytes, so the Base64 result is 44 characters ending in one '='.
    /// </summary>
    public string HashLicenceKey(string key)
    {
        byte[] encodedKeyBytes = Encoding.UTF8.GetBytes(key);
        SHA256Managed sha256Gen = new SHA256Managed();
        byte[] hashedKey = sha256Gen.ComputeHash(encodedKeyBytes);
        return Convert.ToBase64String(hashedKey);
    }

    private string GenerateDeviceInfo()
    {
        return SystemInfo.deviceType + ", " + SystemInfo.deviceModel + ", " + SystemInfo.operatingSystem;
    }

    /// <summary>
    /// Clears the licence back to an unactivated state but refills the device identity from
    /// SystemInfo. Every flag is false here without being recomputed, and the cleared state is
    /// signed and saved.
    /// </summary>
    public void Reset()
    {
        this.encodedKey = string.Empty;
        this.deviceName = SystemInfo.deviceName;
        this.deviceInfo = GenerateDeviceInfo();
        this.deviceID = SystemInfo.deviceUniqueIdentifier;
        this.licensedTo = string.Empty;

        this.offlineRemaining = 0;
        this.validated = default(DateTime);
        this.validatedTicks = string.Empty;
        this.validUntil = default(DateTime);
        this.validUntilTicks = string.Empty;
        this.lastTimeWitnessed = default(DateTime);
        this.lastTimeWitnessedTicks = string.Empty;

        this.wasActivated = false;
        this.isSameDevice = false;
        this.isTampered = false;
        this.isTimeValid = false;
        this.isExpired = false;
        this.isConnectionRequired = false;

        this.isOnlineAccessGranted = false;
        this.isOfflineAccessGranted = false;

        // The witnessed time is year 1 at this point, so it always moves to now before the hash is
        // taken.
        UpdateSecurity();

        Save();
    }

    private void UpdateSecurity()
    {
        UpdateLastWitnessedTime();
        UpdateHash();
    }

    /// <summary>
    /// Neither validatedTicks nor the status flags are part of this string. Changing the order or
    /// the set of fields makes every stored licence fail the hash check on its next Load.
    /// </summary>
    private string GetHashData()
    {
        return SALT + encodedKey + deviceName + deviceInfo + deviceID + licensedTo + offlineRemaining + validUntilTicks +
            lastTimeWitnessedTicks;
    }

    private void UpdateHash()
    {
        this.hash = Cryptography.Hash(GetHashData(), Cryptography.HashType.SHA256, null);
    }

    public void UpdateValidatedTime(DateTime validated)
    {
        this.validated = validated;
        this.validatedTicks = validated.Ticks.ToString();
    }

    public void UpdateValidUntilTime(DateTime validUntil)
    {
        this.validUntil = validUntil;
        this.validUntilTicks = validUntil.Ticks.ToString();
    }

    public void UpdateLastWitnessedTime(DateTime forceWith)
    {
        this.lastTimeWitnessed = forceWith;
        this.lastTimeWitnessedTicks = forceWith.Ticks.ToString();
    }

    /// <summary>
    /// Only moves forward. If the witnessed time is 10:00 and the clock is set back to 09:00, the
    /// stored value stays, and IsDeviceTimeValid then returns false.
    /// </summary>
    private void UpdateLastWitnessedTime()
    {
        bool timePasses = DateTime.Now >= lastTimeWitnessed;
        if (!timePasses) return;

        UpdateLastWitnessedTime(DateTime.Now);
    }

    private bool IsOnlineAccessGranted()
    {
        return wasActivated && !isTampered && isTimeValid && isSameDevice && !isExpired;
    }

    private bool IsOfflineAccessGranted()
    {
        // Offline access needs everything online access needs, plus remaining offline seconds
        // above zero.
        return IsOnlineAccessGranted() && !isConnectionRequired;
    }

    private bool IsDeviceTimeValid()
    {
        return this.lastTimeWitnessed <= DateTime.Now;
    }

    private bool IsLicenceTamperedWith()
    {
        return !Cryptography.Compare(GetHashData(), hash, Cryptography.HashType.SHA256, null);
    }

    private bool IsLicensedToThisDevice()
    {
        return this.deviceID == SystemInfo.deviceUniqueIdentifier;
    }

    private bool IsLicenceExpired()
    {
        // The second test keeps a licence expired after the clock is turned back. With validUntil
        // at its default, as after Reset, this is always true.
        return DateTime.Now >= this.validUntil || this.lastTimeWitnessed >= this.validUntil;
    }

    private bool IsConnectionRequiredForReactivation()
    {
        return this.offlineRemaining <= 0;
    }

    /// <summary>
    /// Saving happens at the end of CheckLicence.
    /// </summary>
    public void SaveLicence()
    {
        CheckLicence();
    }

    /// <summary>
    /// Empty strings leave the matching DateTime unchanged. Non-numeric text makes long.Parse
    /// throw, which Load catches.
    /// </summary>
    public void DeserializeTicks()
    {
        if (validatedTicks.Length > 0)
        {
            validated = new DateTime(long.Parse(validatedTicks));
        }

        if (validUntilTicks.Length > 0)
        {
            validUntil = new DateTime(long.Parse(validUntilTicks));
        }

        if (lastTimeWitnessedTicks.Length > 0)
        {
            lastTimeWitnessed = new DateTime(long.Parse(lastTimeWitnessedTicks));
        }
    }

    public void CheckLicence()
    {
        //A licence whose stored data does not match its hash keeps its old hash, so it is not re-signed.
        if (!isTampered)
        {
            UpdateSecurity();
        }

        // Counts as activated once a validated time has been set. Reset clears it.
        wasActivated = validated != default(DateTime);
        isSameDevice = IsLicensedToThisDevice();
        // Once set, the flag stays true across checks until a caller clears the field.
        isTampered = isTampered || IsLicenceTamperedWith();
        isTimeValid = IsDeviceTimeValid();
        isExpired = IsLicenceExpired();
        isConnectionRequired = IsConnectionRequiredForReactivation();
        isOnlineAccessGranted = IsOnlineAccessGranted();
        isOfflineAccessGranted = IsOfflineAccessGranted();

        Debug.Log("Licence checked. We have found that online access is granted? " + (isOnlineAccessGranted ? "yes!" : "NO...") + ". Offline? " +
            (isOfflineAccessGranted ? "yes!" : "no!") + ". Because: \nwasActivated: " + wasActivated + "\nisSameDevice: " +
            isSameDevice + "\nisTampered: " + isTampered + "\nisTimeValid: " + isTimeValid + "\nisExpired: " + isExpired +
            "\nisConnectionRequired: " + isConnectionRequired);

        Save();
    }

    private void Save()
    {
        // Serializes the public fields, including the flags and hash, but not the NonSerialized
        // DateTimes.
        OPrefs.SetString(PREFS_KEY, JsonUtility.ToJson(this));
        Debug.Log("Licence saved.");
    }

    public void Load()
    {
        string json = OPrefs.GetString(PREFS_KEY);
        // A stored string of zero or one character is treated as no licence.
        if (json.Length > 1)
        {
            try
            {
                JsonUtility.FromJsonOverwrite(json, this);
                DeserializeTicks();
                // The comparison must run before CheckLicence. Otherwise UpdateSecurity would
                // re-sign edited data and hide the change.
                isTampered = IsLicenceTamperedWith();
                Debug.Log("Licence loaded.");
                CheckLicence();
            }
            catch (Exception e)
            {
                // After a failure here, the licence is neither checked nor saved.
                Debug.LogError("Licence failed to load and was found to be an invalid JSON string");
                Debug.LogException(e);
            }
        }
        else
        {
            Debug.LogWarning("No licence was found in the preferences.");
        }
    }
}
