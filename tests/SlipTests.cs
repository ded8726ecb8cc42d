using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The slips of issue 9, each through the job it spoiled.
    /// </summary>
    public class SlipTests
    {
        static void Play(params string[] lines)
        {
            foreach (string line in lines)
                Program.Execute(line);
        }

        static void Until(Func<bool> done)
        {
            for (int frame = 0; frame < 5000 && !done(); frame++)
                EngineHost.Frame(0.1f);
        }

        static void Click(Component button)
        {
            button.GetComponent<Button>().OnPointerClick(null);
            Play("wait 1");
        }

        /// <summary>
        /// Reads the open popup to its end: next until the last message, then accept.
        /// </summary>
        static void ReadPopup()
        {
            PopupUI popup = PopupUI.Get();
            Play("wait 1");
            while (popup.canvasGroups[0].interactable)
                Click(popup.acceptButton.gameObject.activeSelf ? popup.acceptButton : popup.nextButton);
        }

        /// <summary>
        /// The built-in tutorial, played as it asks, step by step to the report.
        /// </summary>
        [Fact]
        public void TutorialPlaysToTheReport()
        {
            DeskScene.Load(0);
            TutorialManager tutorial = TutorialManager.Get();
            Play("click startButton");
            ReadPopup();
            foreach (string name in new[] { "laptopOnDesk", "CloseTrackTrace", "cardboxOnDesk", "CloseSigning", "newspaperOnDesk", "CloseNewspaper", "OrderLetter(Clone)", "CloseSigning", "SignBannerButton" })
            {
                Play("click " + name, "wait 1");
                ReadPopup();
            }
            Assert.Equal(TutorialStep.Step09_ContractBanner, tutorial.currentTutorialStep);

            // The wheel stands on the second card, which is not the one to sign first.
            CardWheel wheel = CardWheel.Get();
            Click(wheel.cards[1].button);
            Assert.Equal(Localization.GetText(LocalizationTag.TUTORIAL_8SIGN_WRONG), PopupUI.Get().textField.text);
            ReadPopup();
            // Port to North on Tuesdays, then North to Desti on Wednesdays, a day each.
            for (int card = 0; card < 2; card++)
            {
                if (card > 0)
                    Play("click SignBannerButton", "wait 1");
                Click(wheel.cards[card].button);
                Play("click pickingButton", "click pickupDays" + (card + 1), "click deliveryDays1", "click signButton", "wait 20");
                ReadPopup();
            }

            Until(() => tutorial.currentTutorialStep == TutorialStep.Step11_DeliveryTooLate && PopupUI.Get().canvasGroups[0].interactable);
            ReadPopup();
            Assert.Equal(TutorialStep.Step12_StatusUpdateRequest, tutorial.currentTutorialStep);
            PlayFieldUI.Get().orderFields[0].contractBanners[1].CallProvider();
            Play("wait 1", "click CallForInformation");
            Until(() => PopupUI.Get().canvasGroups[0].interactable);
            ReadPopup();
            // The phone closes after the call, and the practice goes on to the round end.
            Play("wait 30");
            ReadPopup();
            Until(() => ScoreUI.Get().isOpened);
            ReadPopup();
            Play("click OpenReport", "wait 1");

            Assert.Equal(TutorialStep.Step_End, tutorial.currentTutorialStep);
            Assert.Equal(new Date(4, Weekday.Monday), GameClock.Get().Date);
            Assert.Contains("FINAL REPORT", Program.Show());
        }
    }
}
