/*
 * Keeps three on/off settings, each stored under its own key through OPrefs. When the singleton
 * initializes, each setting loads its stored value, reports it through onSetState and writes it
 * back. The toggle methods flip one setting, report the new state and store it.
 */
using UnityEngine;
using HandyUnityLibrary;
using UnityEngine.Events;

public class SettingsManager : SingletonBehaviour<SettingsManager>
{
    // Properties

    public Setting music = new Setting("music");
    public Setting sfx = new Setting("sfx");
    public Setting highQuality = new Setting("high_quality");

    // Events

    protected override void OnDestroying() {

    }

    protected override void OnEnabling() {
    }

    protected override void OnInitialize() {
        music.Start();
        sfx.Start();
        highQuality.Start();
    }

    // Toggles

    public void ToggleMusic() {
        music.Toggle();
    }

    public void ToggleSFX() {
        sfx.Toggle();
    }

    public void ToggleHighQuality() {
        highQuality.Toggle();
    }

    // Classes

    [System.Serializable]
    public class Setting {
        string key;

        [Space]

        [SerializeField] bool startValueBuild;
        [SerializeField] bool startValueEditor;

        [Space]

        [ReadOnly]
        public bool enabled;

        [Space]

        [SerializeField] UnityEventBool onSetState;

        public Setting(string key) {
            this.key = key;
        }

        /// <summary>
        /// The default comes from the editor field or the build field, depending on where the game
        /// runs, and is passed as 1 or 0. Only a stored 1 reads as enabled, so any other stored
        /// number means off.
        /// </summary>
        public void Start() {
            var startValue = Application.isEditor ? startValueEditor : startValueBuild;

            enabled = OPrefs.GetInt(key, startValue?1:0) == 1;
            onSetState.Invoke(enabled);

            OPrefs.SetInt(key, enabled ? 1 : 0);
        }

        public void Toggle() {
            enabled = !enabled;
            onSetState.Invoke(enabled);

            OPrefs.SetInt(key, enabled ? 1 : 0);
        }
    }
}
