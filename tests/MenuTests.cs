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
        /// <summary>
        /// Without a licence, neither the console nor the scenario picker starts a scenario: both
        /// show the access-denied message and the menu stays.
        /// </summary>
        [Fact]
        public void ScenariosAreRefusedWithoutALicence()
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            EngineHost.Reset();
            Scenes.Register();
            EngineHost.LoadScene(0);
            string denied = Localization.GetText(LocalizationTag.SCENARIO_PICKER_NO_ACCESS_POPUP_MESSAGE);

            foreach (string line in new[] { "scenario 1", "click pickScenarioButton" })
            {
                Program.Execute("wait 5");
                Program.Execute("click closeLicenceCardsButton");
                Program.Execute("wait 2");
                Program.Execute(line);
                Program.Execute("wait 3");

                Assert.Equal(denied, PopupUI.Get().textField.text);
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
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            EngineHost.Reset();
            var stored = new LicenceCertificate();
            stored.Reset();
            stored.UpdateValidatedTime(DateTime.Now.AddDays(-1));
            stored.UpdateValidUntilTime(DateTime.Now.AddDays(30));
            stored.SaveLicence();
            try
            {
                Scenes.Register();
                EngineHost.LoadScene(0);
                LicenceCards cards = LicenceCards.Get();
                for (int frame = 0; frame < 400 && !(cards.activationResponse == LicenceActivationResponse.ConnectionFailed && cards.isDisplayingLicenceCard); frame++)
                {
                    EngineHost.Frame(0.05f);
                    Thread.Sleep(10);
                }

                Assert.Equal(Localization.GetText(LocalizationTag.LICENCE_MESSAGE_CONNECTION_REQUIRED), cards.thinkBalloonText.text);
                Assert.False(LicenceManager.IsAccessGranted());
            }
            finally
            {
                EngineHost.Reset();
                PlayerPrefs.DeleteAll();
            }
        }
    }
}
