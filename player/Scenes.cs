// How build scenes 0 (the main menu) and 1 (the game desk) are built: what a scene file would
// hold, as plain objects with the game's components, blank widgets, the singletons in the order
// the code needs, the prefabs pooled items are cloned from, and the buttons wired to the handlers
// that only a scene calls.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        public static void Register()
        {
            EngineHost.RegisterScene(0, BuildMenu);
            EngineHost.RegisterScene(1, BuildDesk);
        }

        /// <summary>
        /// The scene's root, inactive while it is built so that Awake and OnEnable run once
        /// everything is wired, as on a scene load. Its SingletonManager awakes first.
        /// </summary>
        static SingletonManager Root(string name, out Transform root, out Transform prefabs)
        {
            root = Blanks.Object(name, null).transform;
            root.gameObject.SetActive(false);
            prefabs = Blanks.Object("Prefabs", root).transform;
            prefabs.gameObject.SetActive(false);
            return root.gameObject.AddComponent<SingletonManager>();
        }

        static T Singleton<T>(SingletonManager manager, Transform root) where T : InternalSingletonBaseMethodsBehaviour
        {
            T singleton = Blanks.Add<T>(typeof(T).Name, root);
            manager.singletons.Add(singleton);
            return singleton;
        }

        /// <summary>
        /// The parts both scenes hold: the camera, the transitions, pools, sound, settings, licence,
        /// popup, fader and debug log, with the singletons that the others call during their own
        /// initialisation first.
        /// </summary>
        static void BuildShared(SingletonManager manager, Transform root, Transform prefabs)
        {
            Blanks.Object("Main Camera", root).AddComponent<Camera>();
            CytarixManager cytarix = Singleton<CytarixManager>(manager, root);
            Singleton<Transition>(manager, root);
            Singleton<Localization>(manager, root);
            Singleton<Pool>(manager, root);
            Blanks.Add<PoolParent>("POOL", null);
            Blanks.Add<Dump>("Dump", root);
            Singleton<CheatManager>(manager, root);
            Singleton<GeneralSettings>(manager, root);
            SettingsManager settings = Singleton<SettingsManager>(manager, root);
            Singleton<AudioEffects>(manager, root);
            SFXManager sfx = Blanks.Object("SFXManager", root).AddComponent<SFXManager>();
            sfx.sfxBaseObject = Blanks.Object("SFX Base", prefabs);
            sfx.sfxBaseObject.AddComponent<AudioSource>();
            sfx.sfxBaseObject.AddComponent<SFXMonitor>();
            manager.singletons.Add(Blanks.Fill(sfx));
            MusicPlayer music = Blanks.Object("MusicPlayer", root).AddComponent<MusicPlayer>();
            music.music.Add(null);
            manager.singletons.Add(Blanks.Fill(music));
            OnSetState(settings.music).AddListener(music.SetMusicEnabled);
            OnSetState(settings.sfx).AddListener(sfx.SetSFXEnabled);
            OnSetState(settings.highQuality).AddListener(cytarix.SetHighQualityEnabled);

            CursorManager cursor = Blanks.Object("CursorManager", root).AddComponent<CursorManager>();
            cursor.clicks.Add(null);
            cursor.closeClicks.Add(null);
            manager.singletons.Add(Blanks.Fill(cursor));

            TooltipManager tooltips = Blanks.Object("TooltipManager", root).AddComponent<TooltipManager>();
            tooltips.tooltipBalloonPrefab = Blanks.Add<TooltipBalloon>("TooltipBalloon", prefabs);
            tooltips.tooltipBalloonPrefab.gameObject.AddComponent<PoolPopper>().toPool = tooltips.tooltipBalloonPrefab.gameObject;
            manager.singletons.Add(Blanks.Fill(tooltips, "activeBalloon"));

            PopupUI popup = Blanks.Object("PopupUI", root).AddComponent<PopupUI>();
            popup.defaultAcceptButtonText = LocalizationTag.BUTTON_POPUP_ACCEPT;
            popup.defaultCancelButtonText = LocalizationTag.BUTTON_POPUP_CANCEL;
            popup.nextButtonText = LocalizationTag.BUTTON_POPUP_NEXT;
            popup.canvasGroups = new[] { popup.gameObject.AddComponent<CanvasGroup>() };
            manager.singletons.Add(Blanks.Fill(popup));
            Fade(popup);
            popup.acceptButton.onClickAction.AddListener(popup.Accept);
            popup.cancelButton.onClickAction.AddListener(popup.Cancel);
            popup.nextButton.onClickAction.AddListener(popup.Next);

            Fade(Singleton<StartEndUI>(manager, root).canvasGroup);
            Singleton<LicenceManager>(manager, root).trackOfflineTime = true;
            Singleton<ScenarioImporter>(manager, root);

            Log log = Blanks.Fill(Part<Log>(manager, root));
            log.codeField.transform.SetParent(log.unlocker.transform);
            NewButton("unlockButton", log.unlocker.transform, log.UnlockAttempt);
            NewButton("closeLogButton", log.container.transform, log.Close).AddComponent<CloseArea>();
            log.unlocker.transform.SetParent(log.container.transform);
            log.buttons.transform.SetParent(log.container.transform);
            log.stateInfo.transform.SetParent(log.buttons.transform);
            LogButton logButton = Blanks.Add<LogButton>("LogButton", root);
            logButton.onActivate.AddListener(log.Open);
        }

        /// <summary>
        /// A setting's event, which the scene file wires to what the setting switches.
        /// </summary>
        static UnityEventBool OnSetState(SettingsManager.Setting setting)
        {
            return (UnityEventBool)typeof(SettingsManager.Setting).GetField("onSetState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(setting);
        }

        /// <summary>
        /// A menu button that toggles a setting, shows its state and has its tooltip.
        /// </summary>
        static void NewSettingButton(string name, Transform parent, UnityAction toggle, SettingsManager.Setting setting, LocalizationTag tooltip)
        {
            SettingButton button = Blanks.Add<SettingButton>(name, parent);
            button.doToggleSetting.AddListener(toggle);
            OnSetState(setting).AddListener(button.SetState);
            button.gameObject.AddComponent<LocalizedTooltipArea>().localizedTooltip = tooltip;
            OnClick(button, button.Toggle);
        }

        /// <summary>
        /// Last step of a build: every balloon button gets what its scene object has (a button
        /// that clicks it, a fade with its label inside, and the pop events that make it
        /// clickable), then the scene wakes.
        /// </summary>
        static void Wake(Transform root)
        {
            foreach (BalloonButton balloon in root.GetComponentsInChildren<BalloonButton>(true))
            {
                balloon.labelField.transform.SetParent(balloon.button.transform);
                balloon.gameObject.AddComponent<Button>().onClick.AddListener(balloon.OnClick);
                Fade(balloon.button);
                EventsPopper events = balloon.gameObject.AddComponent<EventsPopper>();
                events.fwEventEnd.AddListener(balloon.OnPopEvent);
                events.rvEventStart.AddListener(balloon.OnUnpopEvent);
            }
            root.gameObject.SetActive(true);
        }

        /// <summary>
        /// Pop shows the object and Unpop hides it: a fade of its CanvasGroup to and from zero.
        /// </summary>
        static AlphaPopper2 Fade(Component component)
        {
            AlphaPopper2 popper = component.gameObject.AddComponent<AlphaPopper2>();
            popper.canvasGroup = component.GetComponent<CanvasGroup>() ?? component.gameObject.AddComponent<CanvasGroup>();
            popper.fwDuration = popper.rvDuration = 0.25f;
            popper.fwEnd = popper.rvStart = 1f;
            return Blanks.Fill(popper);
        }

        /// <summary>
        /// A card that is popped and unpopped as one: its title and the widgets it holds sit under
        /// it, and it fades.
        /// </summary>
        static void Under(GameObject card, LocalizationTag title, params Component[] widgets)
        {
            if (title != LocalizationTag.NONE)
            {
                LocalizedText label = Blanks.Add<LocalizedText>("title", card.transform);
                label.casing = LocalizedText.Casing.Uppercase;
                label.localizedText = title;
            }
            foreach (Component widget in widgets)
                widget.transform.SetParent(card.transform);
            Fade(card.transform);
        }

        static void OnClick(Component button, UnityAction action)
        {
            Button clickable = button.GetComponent<Button>() ?? button.gameObject.AddComponent<Button>();
            clickable.onClick.AddListener(action);
        }

        /// <summary>
        /// Build scene 0: the main menu with the licence cards, the scenario picker, the credits
        /// and the settings.
        /// </summary>
        static void BuildMenu()
        {
            Transform root, prefabs;
            SingletonManager manager = Root("Menu", out root, out prefabs);

            LicenceCards licenceCards = Blanks.Object("LicenceCards", root).AddComponent<LicenceCards>();
            manager.singletons.Add(Blanks.Fill(licenceCards));
            BuildShared(manager, root, prefabs);

            Under(licenceCards.activationCard, LocalizationTag.LICENCE_TITLE_APPLICATION, licenceCards.activationNameField, licenceCards.activationKeyField, licenceCards.activationButton);
            Under(licenceCards.licenceCard, LocalizationTag.LICENCE_TITLE, licenceCards.deviceNameField, licenceCards.licensedToField, licenceCards.validUntilField,
                licenceCards.offlinePlayField, licenceCards.invalidIndicator.transform);
            // The card's buttons sit beside it, so that each shows only when it is popped itself.
            foreach (BalloonButton button in new[] { licenceCards.deactivateButton, licenceCards.reactivateButton, licenceCards.reconnectButton, licenceCards.closeButton })
                button.transform.SetParent(licenceCards.licenceBase.transform);
            Under(licenceCards.thinkBalloonBase, LocalizationTag.NONE, licenceCards.thinkBalloonText);
            licenceCards.activationButton.localizationTag = LocalizationTag.LICENCE_BUTTON_ACTIVATE;
            licenceCards.deactivateButton.localizationTag = LocalizationTag.LICENCE_BUTTON_DEACTIVATE;
            licenceCards.reactivateButton.localizationTag = LocalizationTag.LICENCE_BUTTON_REACTIVATE;
            licenceCards.reconnectButton.localizationTag = LocalizationTag.LICENCE_BUTTON_CONNECT;
            licenceCards.closeButton.localizationTag = LocalizationTag.LICENCE_BUTTON_PLAY;
            licenceCards.activationButton.onClickAction.AddListener(licenceCards.OnActivatePressed);
            licenceCards.deactivateButton.onClickAction.AddListener(licenceCards.OnDeactivatePressed);
            licenceCards.reactivateButton.onClickAction.AddListener(licenceCards.OnReactivatePressed);
            licenceCards.reconnectButton.onClickAction.AddListener(licenceCards.OnConnectPressed);
            licenceCards.closeButton.onClickAction.AddListener(licenceCards.OnContinuePressed);

            CreditsUI credits = Blanks.Object("CreditsUI", root).AddComponent<CreditsUI>();
            credits.logoPops.Add(null);
            manager.singletons.Add(Blanks.Fill(credits));

            ScenarioSelectorUI selector = Blanks.Object("ScenarioSelectorUI", root).AddComponent<ScenarioSelectorUI>();
            selector.licenceCards = licenceCards;
            selector.popDuration = selector.unpopDuration = 0.5f;
            ScenarioCard cardPrefab = Blanks.Add<ScenarioCard>("ScenarioCard", prefabs);
            Click(cardPrefab.button, cardPrefab, "OnCardPress");
            selector.scenarioCardPrefab = cardPrefab;
            manager.singletons.Add(Blanks.Fill(selector));
            OnClick(selector.pickScenarioButton, selector.PickCurrentCard);
            NewButton("licenceButton", selector.settings, selector.ShowLicenceCards);
            NewButton("closeLicenceCardsButton", licenceCards.licenceBase.transform, selector.CloseLicenceCards).AddComponent<CloseArea>();
            NewButton("exitButton", selector.settings, selector.ExitGame);
            NewButton("creditsButton", selector.settings, credits.ShowCredits);
            NewButton("closeCreditsButton", credits.creditsContainer, credits.CloseCredits).AddComponent<CloseArea>();
            Fade(selector.scenarioCardsContainer);
            Fade(selector.pickScenarioButton);

            SettingsManager settings = (SettingsManager)manager.singletons.Find(s => s is SettingsManager);
            NewSettingButton("MusicSetting", selector.settings, settings.ToggleMusic, settings.music, LocalizationTag.TOOLTIP_SETTING_MUSIC);
            NewSettingButton("SFXSetting", selector.settings, settings.ToggleSFX, settings.sfx, LocalizationTag.TOOLTIP_SETTING_SFX);
            NewSettingButton("QualitySetting", selector.settings, settings.ToggleHighQuality, settings.highQuality, LocalizationTag.TOOLTIP_SETTING_QUALITY);

            Blanks.Add<GameConsoleCommands>("GameConsoleCommands", root);
            Wake(root);
        }
    }
}
