using System;
using System.Collections.Generic;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Build scene 1 through the player's builder, behind the licence check: on the scenario at the
    /// index given, by default the data file's, 1 (the built-in tutorial is 0), set as
    /// ScenarioImporter.LoadScenario sets it.
    /// </summary>
    static class DeskScene
    {
        /// <summary>
        /// The licence server's address points at this machine, at a port where nothing listens,
        /// so no test reaches an outside server.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void PointLicenceServerHere()
        {
            Environment.SetEnvironmentVariable("LICENCE_API_URL", "http://127.0.0.1:9/");
        }

        public static void Load(int scenarioID = 1)
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            EngineHost.Reset();
            Scenes.Register();
            typeof(ScenarioImporter).GetProperty("scenarioID").SetValue(null, scenarioID);
            EngineHost.LoadScene(1);
            EngineHost.Frame(0.0f);
        }
    }

    public class DeskTests
    {
        static void Play(params string[] lines)
        {
            foreach (string line in lines)
                Program.Execute(line);
        }

        static string Cell(Sheet sheet, int column, int row)
        {
            switch (sheet.regularColumns[column].baseCells[row])
            {
                case NumberCell number: return number.numberField.text;
                case TextCell text: return text.textField.text;
                case HeaderCell header: return header.titleField.text;
                default: return null;
            }
        }

        /// <summary>
        /// The high priority order gets its contract on the console; the low priority one is
        /// signed at the desk: letter, sign banner, card wheel, contract paper and the phone call.
        /// </summary>
        [Fact]
        public void RoundPlayedAtTheDeskEndsInTheFilledReport()
        {
            DeskScene.Load();
            var log = new List<string>();
            Application.LogCallback record = (text, stackTrace, type) => log.Add(text);
            Application.logMessageReceived += record;
            try
            {
                GameState state = UnityEngine.Object.FindObjectOfType<GameState>();
                OrderState high = state.GetOrderByIndex(0);
                OrderState low = state.GetOrderByIndex(1);

                Play("click startButton", "wait 1", "providers", "orders", "contract 0 Direct");
                Assert.False(GameClock.Get().IsPaused);
                Assert.Contains("North Rail, Pricing learned: False", log);
                Assert.Contains(log, line => line.StartsWith("00 | Order: Hi"));
                Assert.Equal("DIR", Assert.Single(high.GetContracts()).Provider.ID);

                // The first letter is read and put away; the second comes a week later.
                Play("click OrderLetter(Clone)", "wait 1", "click CloseSigning", "wait 1");
                for (int day = 0; day < 7; day++)
                    Play("day");
                // The day of the pickup tells so in its tooltip.
                OrderBanner banner = UnityEngine.Object.FindObjectOfType<OrderBanner>();
                Assert.Contains(banner.bannerTrackTracers, day => day.tooltipArea.GetText() == Localization.GetText(LocalizationTag.TOOLTIP_BANNERTT_PickupPort));
                Play("wait 1", "click OrderLetter(Clone)", "wait 1", "click CloseSigning", "wait 1", "click SignBannerButton", "wait 1");
                // The first card, Direct Transport, comes to the front and is picked: Tuesdays, two
                // days underway; the provider confirms on the phone.
                Play("click Card(Clone)", "click pickingButton", "wait 1", "click pickupDays1", "click deliveryDays2", "click callForCostButton", "wait 20", "click signButton", "wait 20");
                ContractState signed = Assert.Single(low.GetContracts());
                Assert.Equal(ContractStatus.Active, signed.Status);
                Assert.Equal("DIR", signed.Provider.ID);
                Assert.Equal(Weekday.Tuesday, signed.DepartureDay);
                Assert.Equal(2, signed.GetDaysUnderway(false));

                ScoreUI score = ScoreUI.Get();
                for (int day = 0; day < 30 && !score.isOpened; day++)
                    Play("day");
                Play("score", "wait 1", "click OpenReport", "wait 1");
                Assert.Contains(log, line => line.StartsWith("Cost: 1200, CO2: 120,"));
                Assert.Equal(8, high.ArrivedTEU);
                Assert.Equal(4, low.ArrivedTEU);

                // Columns: row titles, high, medium and low priority, general, total.
                Assert.Equal(3, score.allSheets.Count);
                Sheet overall = score.allSheets[0];
                Assert.Equal("100%", Cell(overall, 3, 1));
                Assert.Equal("€ 400", Cell(overall, 3, 2));
                Assert.Equal("100%", Cell(overall, 5, 1));
                Sheet providers = score.allSheets[1];
                Assert.Equal("Direct Transport", Cell(providers, 0, 1));
                Assert.Equal("1", Cell(providers, 1, 1));
                Assert.Equal("1", Cell(providers, 3, 1));
                Assert.Equal("2", Cell(providers, 4, 1));
            }
            finally
            {
                Application.logMessageReceived -= record;
            }
        }

        /// <summary>
        /// Closed with the cheat keys, the report hides and waits its close delay of two seconds
        /// before the fader darkens the desk; a report sheet built again for one row fills its
        /// extra columns to that row.
        /// </summary>
        [Fact]
        public void TheReportWaitsItsCloseDelayAndItsSheetsBuildAgain()
        {
            DeskScene.Load();
            Play("click startButton", "cheats", "key LeftControl+E", "wait 3", "click OpenReport", "wait 1");
            Sheet sheet = ScoreUI.Get().allSheets[0];
            sheet.Setup();
            sheet.AddColumn().Setup("A");
            sheet.AddRow().Setup("1");
            sheet.AddEmptyCell();
            sheet.Finish();
            // The header, the row and the filler rows.
            Assert.All(sheet.regularColumns, column => Assert.Equal(1 + 1 + sheet.rowsExtra, column.baseCells.Count));

            CanvasGroup fader = StartEndUI.Get().canvasGroup;
            Play("key LeftAlt+S", "cheats", "wait 1.5");
            Assert.False(fader.blocksRaycasts);
            Play("wait 1");
            Assert.True(fader.blocksRaycasts);
        }

        /// <summary>
        /// The CEO's message, set up again while still unread, is counted once.
        /// </summary>
        [Fact]
        public void AnInboxMessageSetUpAgainIsCountedOnce()
        {
            DeskScene.Load();
            Play("click startButton");
            for (int day = 0; day < 20; day++)
                Play("day");
            InboxMessage message = UnityEngine.Object.FindObjectOfType<InboxMessage>();
            int unread = InboxMessage.unreadCount;

            message.Setup(message.ceoMessage);

            Assert.Equal(unread, InboxMessage.unreadCount);
        }

        /// <summary>
        /// Console lines reach their handlers as typed, command word included.
        /// </summary>
        [Fact]
        public void ConsoleLinesTakeTheirArgumentsAfterTheCommandWord()
        {
            DeskScene.Load();
            var log = new List<string>();
            Application.LogCallback record = (text, stackTrace, type) => log.Add(text);
            Application.logMessageReceived += record;
            try
            {
                Play("click startButton", "settimescale 2.5");
                // The roadworks start in week 2.
                for (int day = 0; day < 14; day++)
                    Play("day");
                Play("wait 1", "incidents", "help");
                string help = log[log.Count - 1];
                Assert.Equal(2.5f, GameClock.Get().TimeScale);
                Assert.Contains(log, line => line.StartsWith("Incident: weeks 2-2,"));
                Assert.Contains("startw - unpauses the workload clock", help);
                Assert.Contains("stopw - pauses the workload clock", help);
            }
            finally
            {
                Application.logMessageReceived -= record;
            }
        }

        /// <summary>
        /// With cheats on, Ctrl+E ends the round; on the report, the next button that can be seen
        /// is the report's own, which asks for the licence to go on to the scenario that follows.
        /// </summary>
        [Fact]
        public void CheatKeysEndTheRoundAndTheReportsNextButtonAsksToGoOn()
        {
            DeskScene.Load();
            ScenarioImporter.scenarios.Add(ScenarioImporter.scenarios[1]);
            try
            {
                Play("click startButton", "cheats", "key LeftControl+E", "cheats", "wait 3", "click OpenReport", "wait 1", "click nextButton", "wait 1");

                Assert.Equal(Localization.GetText(LocalizationTag.SCENARIO_PICKER_NO_ACCESS_POPUP_MESSAGE), PopupUI.Get().textField.text);
            }
            finally
            {
                ScenarioImporter.scenarios.RemoveAt(ScenarioImporter.scenarios.Count - 1);
            }
        }

        /// <summary>
        /// The tutorial's Direct and South providers join in week 2, while the signing screen is
        /// put away: their cards are dealt to the wheel.
        /// </summary>
        [Fact]
        public void ProvidersJoiningMidRoundAreDealtTheirCards()
        {
            DeskScene.Load(0);
            Play("click startButton");
            for (int day = 0; day < 15; day++)
                Play("day");

            Assert.Equal(new[] { "LSP1", "LSP2", "STH", "DIR" }, CardWheel.Get().cards.ConvertAll(card => card.provider.ID));
        }

        /// <summary>
        /// A provider with the last mile included shows the CO2 of both legs: port to North and
        /// North to Desti.
        /// </summary>
        [Fact]
        public void LaptopShowsTheCO2OfBothLegsWhenTheLastMileIsIncluded()
        {
            DeskScene.Load();
            ProviderInfoLaptop laptop = ProviderInfoLaptop.Get();
            ProviderState north = UnityEngine.Object.FindObjectOfType<GameState>().GetProviderBySubstring("North");

            laptop.ShowProvider(north.Provider);

            Assert.EndsWith(Localization.GetValue(LocalizationUnit.EMISSIONS_PER_TEU, 4 + 8), laptop.co2Text.text);
        }

        /// <summary>
        /// The logger hears the scenario's import, and the week strip counts from the scenario's
        /// base week, as the clock does.
        /// </summary>
        [Fact]
        public void ScenarioStartIsLoggedAndTheWeekStripStartsAtItsBaseWeek()
        {
            DeskScene.Load();
            ScenarioImporter.scenarios[1].firstWeek = 5;
            var log = new List<string>();
            Application.LogCallback record = (text, stackTrace, type) => log.Add(text);
            Application.logMessageReceived += record;
            try
            {
                DeskScene.Load();
                Play("click startButton");
                for (int day = 0; day < 14; day++)
                    Play("day");

                Assert.Contains("GameEventLogger.LogRoundStarted", log);
                Assert.Contains(log, line => line.StartsWith("GameEventLogger.LogProviderAdded: "));
                Assert.Contains(log, line => line.StartsWith("GameEventLogger.LogOrderExpectedTEUChange: "));
                Assert.Equal("W6", TimerUI.Get().textFieldsWeekIndicators[1].text);
            }
            finally
            {
                Application.logMessageReceived -= record;
                ScenarioImporter.scenarios[1].firstWeek = 0;
            }
        }
    }
}
