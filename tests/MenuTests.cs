using System;
using System.IO;
using System.Threading;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        internal static void LoadMenu()
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            EngineHost.Reset();
            Scenes.Register();
            EngineHost.LoadScene(0);
        }

        /// <summary>
        /// The menu's start with a licence stored before, set up by store.
        /// </summary>
        static void LoadMenu(Action<LicenceCertificate> store)
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            EngineHost.Reset();
            var stored = new LicenceCertificate();
            stored.Reset();
            store(stored);
            stored.SaveLicence();
            LoadMenu();
        }

        /// <summary>
        /// Without a licence, neither the console nor the scenario picker starts a scenario: both
        /// show the access-denied message and the menu stays. The picked card has eased to its
        /// scale.
        /// </summary>
        [Fact]
        public void ScenariosAreRefusedWithoutALicence()
        {
            LoadMenu();
            ScenarioSelectorUI selector = UnityEngine.Object.FindObjectOfType<ScenarioSelectorUI>();
            string denied = Localization.GetText(LocalizationTag.SCENARIO_PICKER_NO_ACCESS_POPUP_MESSAGE);

            foreach (string line in new[] { "scenario 1", "click pickScenarioButton" })
            {
                Program.Execute("wait 5");
                Program.Execute("click closeLicenceCardsButton");
                Program.Execute("wait 2");
                Program.Execute(line);
                Program.Execute("wait 3");

                Assert.Equal(denied, PopupUI.Get().textField.text);
                Assert.Equal(selector.scaleCurve.Evaluate(0.5f), selector.cards[selector.currentIndex].transform.localScale.x, 2);
                Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
                PopupUI.Get().Accept();
                PopupUI.Get().textField.text = "";
            }
        }

        /// <summary>
        /// A licence activated before, with no offline time left, meets a refused connection: the
        /// licence cards ask for a connection, and access stays denied.
        /// </summary>
        [Fact]
        public void LicenceCardsAskForAConnectionAfterARefusedOne()
        {
            try
            {
                LoadMenu(stored =>
                {
                    stored.UpdateValidatedTime(DateTime.Now.AddDays(-1));
                    stored.UpdateValidUntilTime(DateTime.Now.AddDays(30));
                });
                LicenceCards cards = LicenceCards.Get();
                for (int frame = 0; frame < 400 && !(cards.activationResponse == LicenceActivationResponse.ConnectionFailed && cards.isDisplayingLicenceCard); frame++)
                {
                    EngineHost.Frame(0.05f);
                    Thread.Sleep(10);
                }

                Assert.Equal(Localization.GetText(LocalizationTag.LICENCE_MESSAGE_CONNECTION_REQUIRED), cards.thinkBalloonText.text);
                Assert.False(LicenceManager.IsAccessGranted());
                Program.Execute("wait 1");
                Assert.Contains("labelField: Deactivate", Program.Show());
                Assert.DoesNotContain("labelField: Continue", Program.Show());
            }
            finally
            {
                EngineHost.Reset();
                PlayerPrefs.DeleteAll();
            }
        }

        /// <summary>
        /// The music and sound buttons switch the music player and the sound effects, every setting
        /// button shows its state, and the choice holds on the next start.
        /// </summary>
        [Fact]
        public void SoundSettingsSwitchMusicAndEffectsAndAreKeptOnTheNextStart()
        {
            PlayerPrefs.DeleteAll();
            try
            {
                LoadMenu();
                Program.Execute("click MusicSetting");
                Program.Execute("click SFXSetting");
                Program.Execute("click QualitySetting");
                for (int start = 0; start < 2; start++)
                {
                    Program.Execute("wait 1");
                    Assert.Equal(0.2f, MusicPlayer.Get().volumeTarget);
                    Assert.True(SFXManager.Get().sfxEnabled);
                    Assert.All(UnityEngine.Object.FindObjectsOfType<SettingButton>(), button => Assert.True(button.state));
                    LoadMenu();
                }
            }
            finally
            {
                PlayerPrefs.DeleteAll();
            }
        }

        /// <summary>
        /// A tooltip opens once the pointer has rested on its area for the wait and closes after
        /// the pointer has left; the next one reuses the balloon.
        /// </summary>
        [Fact]
        public void TooltipOpensAfterItsWaitAndClosesWhenThePointerLeaves()
        {
            LoadMenu();
            Program.Execute("point MusicSetting");
            Program.Execute("wait 1");
            Assert.DoesNotContain("tooltipField", Program.Show());
            Program.Execute("wait 2");
            Assert.Contains("tooltipField: " + Localization.GetText(LocalizationTag.TOOLTIP_SETTING_MUSIC), Program.Show());
            // Placed beside the pointer, which rests at the origin.
            Assert.NotEqual(Vector3.zero, TooltipManager.Get().activeBalloon.myRectTRansform.position);

            Program.Execute("point");
            Program.Execute("wait 3");
            Assert.DoesNotContain("tooltipField", Program.Show());
            Program.Execute("point SFXSetting");
            Program.Execute("wait 3");
            Assert.Contains("tooltipField: " + Localization.GetText(LocalizationTag.TOOLTIP_SETTING_SFX), Program.Show());
            Assert.Single(UnityEngine.Object.FindObjectsOfType<TooltipBalloon>());
        }

        /// <summary>
        /// The fader clears the screen as the menu starts and darkens it as the game exits.
        /// </summary>
        [Fact]
        public void TheFaderClearsAtTheStartAndDarkensOnExit()
        {
            LoadMenu();
            CanvasGroup fader = StartEndUI.Get().canvasGroup;
            Program.Execute("wait 1");
            Assert.Equal(0f, fader.alpha);

            Program.Execute("click exitButton");
            Program.Execute("wait 1");
            Assert.Equal(1f, fader.alpha);
        }

        /// <summary>
        /// Back-quote opens the debug log panel; a wrong code is refused, the right one unlocks it.
        /// </summary>
        [Fact]
        public void LogPanelOpensOnBackQuoteAndUnlocksWithItsCode()
        {
            LoadMenu();
            Log log = Log.Get();
            Program.Execute("key BackQuote");
            Assert.True(log.container.activeInHierarchy);

            Program.Execute("type codeField 5");
            Program.Execute("click unlockButton");
            Assert.False(log.buttons.activeSelf);
            Assert.Equal("", log.codeField.text);

            Program.Execute("type codeField " + log.unlockKey);
            Program.Execute("wait 1");
            Assert.True(log.buttons.activeSelf);
            Assert.False(log.unlocker.activeSelf);
        }

        /// <summary>
        /// While the licence server cannot be reached, play time counts off the stored licence's
        /// offline allowance.
        /// </summary>
        [Fact]
        public void OfflinePlayTimeCountsDownWhileTheServerCannotBeReached()
        {
            try
            {
                LoadMenu(stored => stored.offlineRemaining = 600f);
                EngineHost.Run(65f, 0.5f);

                Assert.InRange(LicenceManager.Get().licence.offlineRemaining, 530f, 545f);
            }
            finally
            {
                EngineHost.Reset();
                PlayerPrefs.DeleteAll();
            }
        }
    }
}
