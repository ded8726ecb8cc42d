/*
 * Owns the single licence record, loads it on initialization, and validates or revokes it with the
 * licence server through LicenceApiCommunicator coroutines. Server answers are written into the
 * licence, re-checked with CheckLicence and sent to a static listener list. A failed connection
 * sets the static online state to false. A background coroutine counts unscaled seconds spent
 * offline and deducts them from the licence's offline allowance in batches. IsAccessGranted
 * chooses the online or the offline grant flag depending on that state, and two console commands
 * can read or change the state and the allowance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LicenceManager : SingletonBehaviour<LicenceManager>
{
    [Header("Licence")]
    public LicenceCertificate licence;

    [Header("Offline Tracking")]
    public bool trackOfflineTime;

    [Header("Connection State")]
    public int activeConnections;
    public int totalConnections;

    public LicenceActivationResponse activationResponse;
    /// <summary>
    /// Null until a server callback or the console command sets it. Because it is static, it
    /// outlives the manager instance.
    /// </summary>
    private static Nullable<bool> isOnline = null;
    private LicenceApiCommunicator api = new LicenceApiCommunicator();
    /// <summary>
    /// Seconds of counted offline time gathered before each deduction.
    /// </summary>
    public float offlineTimeTrackingInterval = 60;

    public interface Listener
    {
        void OnLicenceLoaded(LicenceCertificate licence);
        void DoBeforeLicenceSave(LicenceCertificate licence);
        void OnLicenceResponseRetrieved(LicenceCertificate licence, LicenceActivationResponse response);
        void OnLicenceServerConnectionFailed();
    }

    /// <summary>
    /// Static, so listeners can register before the manager exists.
    /// </summary>
    private static List<Listener> listeners = new List<Listener>();

    public static void AddListener(Listener listener)
    {
        if (listener == null)
        {
            return;
        }

        listeners.AddUnique(listener);

        //If the manager has already executed its load, send the event to the listener as he is probably late
        //to the party.
        if (Exists() && Get().licence != null)
        {
            listener.OnLicenceLoaded(Get().licence);
        }
    }

    public static void RemoveListener(Listener listener)
    {
        if (listener == null)
        {
            return;
        }

        listeners.Remove(listener);
    }

    /// <summary>
    /// The Send methods enumerate the list directly. A listener that adds or removes listeners
    /// inside a callback changes the list during enumeration, and List throws
    /// InvalidOperationException.
    /// </summary>
    private static void SendOnLicenceResponseRetrieved(LicenceCertificate licence, LicenceActivationResponse response)
    {
        foreach(var listener in listeners)
        {
            listener.OnLicenceResponseRetrieved(licence, response);
        }
    }

    private static void SendOnLicenceServerConnectionFailed()
    {
        foreach(var listener in listeners)
        {
            listener.OnLicenceServerConnectionFailed();
        }
    }

    private static void SendOnLicenceLoaded(LicenceCertificate licence)
    {
        foreach(var listener in listeners)
        {
            listener.OnLicenceLoaded(licence);
        }
    }

    private static void SendDoBeforeLicenceSave(LicenceCertificate licence)
    {
        foreach(var listener in listeners)
        {
            listener.DoBeforeLicenceSave(licence);
        }
    }

    protected override void OnDestroying()
    {
        // Listeners can adjust the licence before SaveLicence checks it and writes it.
        SendDoBeforeLicenceSave(licence);
        licence.SaveLicence();
    }

    protected override void OnEnabling()
    {
    }

    protected override void OnInitialize()
    {
        SmartConsole.RegisterCommand("online", "set if licence manager should think we are online or offline", console_Online);
        SmartConsole.RegisterCommand("offlineTime", "set or get the amount of remaining offline play time", console_OfflinePlay);

        //By the time this is executed, all listeners that are under this scene must have registered themselves.
        licence = new LicenceCertificate();
        // If nothing is stored, Load only logs a warning. The flags then stay false until a server
        // check.
        licence.Load();
        SendOnLicenceLoaded(licence);
        // Offline counting starts only after the licence exists, because RegisterOfflinePlayTime
        // reads it.
        StartCoroutine(offlineTracking());
    }

    //Command usage:
    //offlinetime -> outputs remaining time
    //offlinetime [seconds int] -> sets to given time and outputs the new time
    void console_OfflinePlay(string args)
    {
        if (licence == null)
        {
            Debug.Log("No licence found");
            return;
        }

        // Split with no arguments splits on whitespace. The value is read from the second token,
        // so "offlineTime 300" gives two tokens and sets 300.
        var argList = args.Split();
        if (argList.Length == 1 || (argList.Length == 2 && argList[1].Trim() == string.Empty))
        {
            Debug.Log("Offline play time remaining: " + licence.offlineRemaining);
        }
        else if (argList.Length == 2)
        {
            int value;
            if (int.TryParse(argList[1], out value))
            {
                //You can't increase remaining offline seconds. You must reconnect with the licence server for this.
                if (licence.offlineRemaining < value && !Application.isEditor)
                {
                    Debug.Log(
                        "Can't increase remaining offline seconds. Please reconnect with the licence server to increase the value.");
                    return;
                }

                if (licence.offlineRemaining >= 0 || Application.isEditor)
                {
                    // Negative input is clamped, so -5 stores 0.
                    licence.offlineRemaining = Mathf.Max(0, value);
                    Debug.Log("Offline time remaining: " + licence.offlineRemaining);
                    // The re-check brings isConnectionRequired and both grant flags in line with
                    // the new amount.
                    licence.SaveLicence();
                }
                else
                {
                    Debug.Log("Offline time is unlimited, can't set a new amount.");
                }
            }
            else
            {
                Debug.Log("Invalid arguments");
            }
        }
        else
        {
            Debug.Log("Invalid arguments");
        }
    }

    void console_Online(string args)
    {
        var argList = args.Split();
        if (argList.Length == 1 || (argList.Length == 2 && argList[1].Trim() == string.Empty))
        {
            if (isOnline == null)
            {
                Debug.Log("Licence manager has never attempted a connection.");
            }
            else if (isOnline.Value)
            {
                Debug.Log("Licence manager is online.");
            }
            else
            {
                Debug.Log("Licence manager is offline.");
            }
        }
        else if (argList.Length == 2)
        {
            // Only the exact tokens "1", "true", "0" and "false" are accepted, case-sensitively.
            if (argList[1] == "1" || argList[1] == "true")
            {
                isOnline = true;
                Debug.Log("Licence manager is now online");
            }
            else if (argList[1] == "0" || argList[1] == "false")
            {
                isOnline = false;
                Debug.Log("Licence manager is now offline");
            }
            else
            {
                Debug.Log("Invalid arguments");
            }
        }
        else
        {
            Debug.Log("Invalid arguments");
        }
    }

    /// <summary>
    /// Returns false without a manager or licence. It uses the online flag only after a successful
    /// server answer. Otherwise, including when no connection was ever tried, it uses the offline
    /// flag, which also needs remaining offline seconds.
    /// </summary>
    public static bool IsAccessGranted()
    {
        if (!Exists())
        {
            return false;
        }

        var manager = Get();
        if (manager.licence == null)
        {
            return false;
        }

        if (manager.IsOnline())
        {
            return manager.licence.isOnlineAccessGranted;
        }

        return manager.licence.isOfflineAccessGranted;
    }

    /// <summary>
    /// Does nothing without a PopupUI. Build index 0 gets a plain message, and any other scene gets
    /// a confirm whose accept action returns to the main menu.
    /// </summary>
    public static void ShowAccessDeniedMessage()
    {
        if (PopupUI.Exists())
        {
            var currentSceneIndex = SceneManager.GetActiveScene().buildIndex;
            if (currentSceneIndex != 0)
            {
                PopupUI.Get().ShowConfirm(
                    LocalizationTag.SCENARIO_PICKER_NO_ACCESS_POPUP_MESSAGE,
                    LocalizationTag.SCENARIO_PICKER_NO_ACCESS_POPUP_MAIN_MENU,
                    LocalizationTag.SCENARIO_PICKER_NO_ACCESS_POPUP_CANCEL, () =>
                    {
                        StartEndUI.Get().GoToMainMenu();
                    });
            }
            else
            {
                PopupUI.Get().ShowMessage(
                    LocalizationTag.SCENARIO_PICKER_NO_ACCESS_POPUP_MESSAGE,
                    LocalizationTag.SCENARIO_PICKER_NO_ACCESS_POPUP_CANCEL);
            }
        }
    }

    public bool IsOnline()
    {
        return isOnline != null && isOnline.Value;
    }

    public bool IsConnecting()
    {
        return activeConnections > 0;
    }

    public bool WasAnyConnectionInitiated()
    {
        return totalConnections > 0;
    }

    /// <summary>
    /// Time counts only on offline frames while trackOfflineTime is set, and it uses unscaled time
    /// so a zero timeScale does not stop it. While online the inner loop never reaches the
    /// interval, so nothing is deducted. With the default 60, roughly 60 offline seconds pass
    /// before each call to RegisterOfflinePlayTime.
    /// </summary>
    private IEnumerator offlineTracking()
    {
        while (true)
        {
            float offlineTime = 0;
            while (offlineTime < offlineTimeTrackingInterval)
            {
                yield return null;

                //If the user is offline increase the offline time counter.
                if (!IsOnline() && trackOfflineTime)
                {
                    offlineTime += Time.unscaledDeltaTime;
                }
            }

            RegisterOfflinePlayTime(offlineTime);
        }
    }

    /// <summary>
    /// Falls back to the managed licence. The counters rise before the coroutine starts, so
    /// IsConnecting is already true when this returns.
    /// </summary>
    public void CheckLicenceWithServer(LicenceCertificate licence = null)
    {
        if (licence == null)
        {
            licence = this.licence;
        }

        activeConnections++;
        totalConnections++;
        StartCoroutine(licenceActivating(licence));
    }

    /// <summary>
    /// Zero or negative amounts are left alone. With 45 remaining and 60.2 counted, the result
    /// clamps to 0, and SaveLicence then sets isConnectionRequired and clears the offline grant.
    /// </summary>
    public void RegisterOfflinePlayTime(float seconds)
    {
        if (licence.offlineRemaining > 0)
        {
            licence.offlineRemaining = Mathf.Max(0, licence.offlineRemaining - seconds);
            licence.SaveLicence();
        }
    }

    private IEnumerator licenceActivating(LicenceCertificate licence)
    {
        // The server receives only the hashed key, never the raw one.
        yield return api.ValidateLicence(
            new LicenceApiCommunicator.LicenceValidationRequest()
            {
                hashedLicenceKey = licence.encodedKey,
                deviceName = licence.deviceName,
                deviceId = licence.deviceID,
                deviceDescription = licence.deviceInfo
            },
            (r) =>
            {
                activeConnections--;
                // Any answer from the server counts as being online, whatever the status.
                isOnline = true;
                switch (r.licenceStatus)
                {
                    case "VALID":
                        activationResponse = LicenceActivationResponse.Activated;
                        break;

                    case "EXPIRED":
                        activationResponse = LicenceActivationResponse.LicenceExpired;
                        break;

                    case "TOO_MANY_ACTIVATIONS":
                        activationResponse = LicenceActivationResponse.TooManyActivations;
                        break;

                    case "INVALID":
                        activationResponse = LicenceActivationResponse.InvalidKey;
                        break;
                }

                Debug.Log("Licence status: " + activationResponse);

                // Both results wipe the local licence through Reset, which also saves it.
                if (activationResponse == LicenceActivationResponse.InvalidKey ||
                    activationResponse == LicenceActivationResponse.TooManyActivations)
                {
                    licence.Reset();
                }
                else
                {
                    // Both formats are ISO 8601 with a K offset or Z, one with fractional seconds
                    // and one without. ParseExact throws if a server string matches neither.
                    string[] fDates = new[] {"yyyy-MM-dd'T'HH:mm:ss.FFFK", "yyyy-MM-dd'T'HH:mm:ssK"};

                    DateTime currentTime = DateTime.ParseExact(r.currentTime, fDates, CultureInfo.InvariantCulture,
                        DateTimeStyles.RoundtripKind);
                    DateTime expireTime = DateTime.ParseExact(r.validUntil, fDates, CultureInfo.InvariantCulture,
                        DateTimeStyles.RoundtripKind);

                    licence.validatedTicks = currentTime.Ticks.ToString();
                    licence.validUntilTicks = expireTime.Ticks.ToString();
                    // Setting the witnessed time to the local clock replaces one that was pushed
                    // ahead. The next check can therefore find the device time valid again.
                    licence.lastTimeWitnessedTicks = DateTime.Now.Ticks.ToString();
                    licence.licensedTo = r.owner;
                    licence.offlineRemaining = r.offlineSeconds;
                    // Clearing the sticky flag lets CheckLicence re-sign the licence with the
                    // server data.
                    licence.isTampered = false;

                    // The tick strings were set directly above, so the DateTime fields have to be
                    // rebuilt before the check reads them.
                    licence.DeserializeTicks();
                }

                // Runs after either branch. After Reset it evaluates the wiped licence.
                licence.CheckLicence();
                SendOnLicenceResponseRetrieved(licence, activationResponse);
            },
            (e) =>
            {
                Debug.Log("Licence validation failed:\r\n" + e);
                activeConnections--;
                // IsAccessGranted now falls back to the offline grant.
                isOnline = false;
                SendOnLicenceServerConnectionFailed();
            });
    }

    public void DeactivateLicence(LicenceCertificate licence)
    {
        activeConnections++;
        totalConnections++;
        StartCoroutine(LicenceDeactivating(licence));
    }

    /// <summary>
    /// Success resets and saves the licence locally. Failure leaves the licence and isOnline
    /// unchanged.
    /// </summary>
    private IEnumerator LicenceDeactivating(LicenceCertificate licence)
    {
        yield return api.RevokeLicence(licence.encodedKey, licence.deviceID,
            (r) =>
            {
                activeConnections--;
                licence.Reset();
                SendOnLicenceResponseRetrieved(licence, LicenceActivationResponse.Deactivated);
            }, (e) =>
            {
                activeConnections--;
                SendOnLicenceServerConnectionFailed();
            });
    }
}
