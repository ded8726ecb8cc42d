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
