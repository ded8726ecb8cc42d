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
    /// Slips in the game, each through the job it spoiled.
    /// </summary>
    public class SlipTests
    {
        const string Report = "Data/Slips.check.txt";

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
        /// The data file's collection, changed, read as the importer reads the data file: validated,
        /// its report written.
        /// </summary>
        static ScenarioCollection Read(Action<ScenarioCollection> change)
        {
            DeskScene.Load();
            var data = JsonUtility.FromJson<ScenarioCollection>(File.ReadAllText("Data/ScenarioCollection.json"));
            change(data);
            MethodInfo read = typeof(ScenarioImporter).GetMethod("ReadCollectionFromString", BindingFlags.NonPublic | BindingFlags.Instance);
            return (ScenarioCollection)read.Invoke(ScenarioImporter.Get(), new object[] { "Slips", JsonUtility.ToJson(data), Report, ScenarioImporter.scenarios.Count });
        }

        /// <summary>
        /// The desk on the changed scenario, added to the list as the importer adds the file's.
        /// </summary>
        static void Load(Action<ScenarioCollection> change)
        {
            ScenarioImporter.scenarios.Add(Read(change).scenarios[0]);
            DeskScene.Load(ScenarioImporter.scenarios.Count - 1);
            Play("click startButton");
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
                Play("click pickingButton", "wait 1", "click pickupDays" + (card + 1), "click deliveryDays1", "click callForCostButton", "wait 20", "click signButton", "wait 20");
                ReadPopup();
            }

            Until(() => tutorial.currentTutorialStep == TutorialStep.Step11_DeliveryTooLate && PopupUI.Get().canvasGroups[0].interactable);
            ReadPopup();
            Assert.Equal(TutorialStep.Step12_StatusUpdateRequest, tutorial.currentTutorialStep);
            Play("click CallProvider 2", "wait 1", "click CallForInformation");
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

        /// <summary>
        /// The high priority goods come on Wednesdays. Insured, those of week 1 leave on Sunday; the
        /// blockade that holds them begins on Monday, after they left. The refund comes on
        /// Wednesday of week 2, and the rest of that day's start still brings the week's goods.
        /// </summary>
        [Fact]
        public void InsuranceRefundsAShipmentHeldByAnIncidentThatBeganAfterItLeft()
        {
            Load(data =>
            {
                data.providers[0].costInsuranceAgainstLateDelivery = 50;
                data.scenarios[0].orders[0].dayAvailable = "Wednesday";
                data.scenarios[0].incidents[0].blocksTraffic = true;
            });
            var refunds = new List<IncidentState>();
            var spawned = new List<string>();
            GameEvents.Get().onShipmentInsuranceTriggered += (contract, incident, shipment) => refunds.Add(incident);
            GameEvents.Get().onShipmentSpawned += shipment => spawned.Add(shipment.Order.productTypeEnum + " " + shipment.Week);
            Play("contract 0 Direct insurance");
            UnityEngine.Object.FindObjectOfType<GameState>().GetOrderByIndex(0).GetContracts().Single().SetDepartureDay(Weekday.Sunday);

            Until(() => GameClock.Get().Date.CompareTo(new Date(2, Weekday.Thursday)) >= 0);

            Assert.Null(Assert.Single(refunds));
            Assert.Equal(new[] { "HighPriority 1", "LowPriority 2", "HighPriority 2" }, spawned);
        }

        /// <summary>
        /// High priority goods come on Saturday and are due on Wednesday of the week after; low
        /// priority goods are due on Sunday, and in week 3 a blockade holds them at North until
        /// Sunday, so they reach Desti on Monday evening, a day late.
        /// </summary>
        [Fact]
        public void DeadlinesFollowTheOrderWindow()
        {
            Load(data =>
            {
                Scenario scenario = data.scenarios[0];
                scenario.general.roundEndDay = "Tuesday";
                scenario.orders[0].dayAvailable = "Saturday";
                scenario.orders[0].dayExpected = "Wednesday";
                scenario.orders[1].dayExpected = "Sunday";
                Incident blockade = scenario.incidents[0];
                blockade.weekActivate = blockade.weekDeactivate = 3;
                blockade.blocksTraffic = true;
                blockade.daysDelay = 0;
                blockade.edges[0].routeEdge = "NorthToDesti";
            });
            var completed = new List<string>();
            GameEvents.Get().onShipmentCompleted += shipment => completed.Add(shipment.Order.productTypeEnum + " " + shipment.Week + (shipment.IsTooLate ? " late" : " on time"));
            Play("contract 0 Direct", "contract 1 North lastmile");

            for (int day = 0; day < 40 && !ScoreUI.Get().isOpened; day++)
                Play("day");

            Assert.Equal(new[] { "HighPriority 1 on time", "LowPriority 2 on time", "HighPriority 2 on time", "LowPriority 3 late" }, completed);
            Assert.Equal(1.0f, UnityEngine.Object.FindObjectOfType<GameScoring>().GetProductTypeReliability(ProductType.HighPriority));
        }

        /// <summary>
        /// North Rail, here carrying to North only, leaves the low priority goods of week 2 there;
        /// the CEO steps in on Sunday of week 3, and at the round end his message is last week's.
        /// </summary>
        [Fact]
        public void InboxDatesTheCEOInterventionInTheWeekItCame()
        {
            Load(data =>
            {
                data.providers[1].route = "PortToNorth";
                data.providers[1].costLastMile = -1;
            });
            Play("contract 1 North");
            for (int day = 0; day < 40 && !ScoreUI.Get().isOpened; day++)
                Play("day");

            InboxMessage message = UnityEngine.Object.FindObjectsOfType<InboxMessage>().Single(m => m.title.text == "I stepped in");
            Assert.Equal(Localization.GetText(LocalizationTag.WEEK_PREVIOUS).ToUpper() + " ", message.date.text);
        }

        /// <summary>
        /// With the order's paper open, the track and trace laptop on top of it: 59.998 seconds of
        /// desk time go to the order's priority, and at the workload's 0.75 time scale the clock
        /// runs 4.49985 days of 10 seconds, to 11:59.8.
        /// </summary>
        [Fact]
        public void DeskTimeGoesToTheOrderUnderTheLaptopAndShowsWholeMinutes()
        {
            DeskScene.Load();
            Play("click startButton", "click OrderLetter(Clone)", "click laptopOnDesk");

            EngineHost.Frame(59.998f);
            EngineHost.Frame(0f);

            Assert.Equal(59.998f, UnityEngine.Object.FindObjectOfType<GameScoring>().scoreByProduct[ProductType.HighPriority].workload, 3);
            Assert.Equal("00:59", KpiUI.Get().workloadField.text);
            Assert.Equal("00:59", WatchesUI.Get().workloadText.text);
            Assert.Equal("11:59", TimerUI.Get().textFieldsTime[0].text);
        }

        /// <summary>
        /// A click on a close button plays a close click. No button of the built scenes carries a
        /// CloseArea, so the hover is set as the raycast over a close button sets it.
        /// </summary>
        [Fact]
        public void CloseButtonsClickWithTheCloseClicks()
        {
            DeskScene.Load();
            SFXManager.Get().SetSFXEnabled(true);
            CursorManager cursor = CursorManager.Get();
            EngineHost.SetMouseButton(0, true);
            EngineHost.Frame(0.1f);
            cursor.SetAction(true);
            cursor.SetClose(true);
            EngineHost.SetMouseButton(0, false);
            EngineHost.Frame(0.1f);

            AudioSource[] sources = UnityEngine.Object.FindObjectsOfType<AudioSource>();
            Assert.Contains(sources, source => source.clip == cursor.closeClicks[0]);
            Assert.DoesNotContain(sources, source => source.clip == cursor.clicks[0]);
        }

        /// <summary>
        /// High priority goods come on Friday and are due on Monday of the week after. A one-day
        /// truck brings those of week 1 on Saturday, on time; roadworks hold those of week 2 three
        /// days, past their Monday in week 3. The order stays on the desk until that Monday has
        /// counted: half of the goods due by then have arrived.
        /// </summary>
        [Fact]
        public void AWrappedOrderWindowCountsItsLastWeek()
        {
            Load(data =>
            {
                data.providers[0].arrivalSchedule[0].simulationOptions[0].daysUnderwayBase = 1;
                data.scenarios[0].orders[0].dayAvailable = "Friday";
                data.scenarios[0].orders[0].dayExpected = "Monday";
                data.scenarios[0].incidents[0].daysDelay = 3;
            });
            Play("click OrderLetter(Clone)", "wait 1", "click CloseSigning", "contract 0 Direct");
            OrderState order = UnityEngine.Object.FindObjectOfType<GameState>().GetOrderByIndex(0);
            order.GetContracts().Single().SetDepartureDay(Weekday.Friday);

            Until(() => GameClock.Get().Date.CompareTo(new Date(3, Weekday.Monday)) >= 0);
            // The order is still on the play field, and week 1's bullet shows it on time.
            PlayFieldUI.OrderField field = PlayFieldUI.Get().orderFields.Single(f => f.order == order.Order);
            Assert.True(field.orderBanner.weekIndicator.GetChild(0).GetComponent<WeekBulletScript>().deliveredOnTime.activeSelf);
            Until(() => GameClock.Get().Date.CompareTo(new Date(3, Weekday.Tuesday)) >= 0);

            Assert.Equal(0.75f, order.Reliability);
            Assert.Equal(0.75f, UnityEngine.Object.FindObjectOfType<GameScoring>().GetProductTypeReliability(ProductType.HighPriority));
        }

        /// <summary>
        /// North Rail's goods, insured with trucking in case of hindrance, go on by truck when a
        /// blockade of the rails to North holds them in week 2: the desk's cost shows the charge.
        /// </summary>
        [Fact]
        public void TruckingInCaseOfHindranceShowsItsCharge()
        {
            Load(data =>
            {
                data.providers[1].costTruckingInCaseOfHindrance = 100;
                data.providers[1].routeCO2.Add(new EdgeCO2Spec { edge = "PortToNorth", modality = "Truck", CO2 = 9 });
                data.scenarios[0].incidents[0].modalities[0].modality = "Train";
                data.scenarios[0].incidents[0].edges[0].routeEdge = "PortToNorth";
            });
            var shown = new List<string>();
            GameScoring scoring = UnityEngine.Object.FindObjectOfType<GameScoring>();
            GameEvents.Get().onShipmentTruckingTriggered += (contract, incident, shipment) => shown.Add(scoring.Cost.ToString("N0") + " " + KpiUI.Get().costField.text);
            Play("contract 1 North trucking");

            Until(() => shown.Count > 0);

            Assert.Equal("60 60", Assert.Single(shown));
        }

        /// <summary>
        /// A signed contract's banner opens its paper with the contract's own day and options, and
        /// no new contract is drafted.
        /// </summary>
        [Fact]
        public void ASignedContractsBannerShowsItsPaper()
        {
            Load(data => data.providers[0].costTruckingInCaseOfHindrance = 120);
            Play("click OrderLetter(Clone)", "wait 1", "click CloseSigning", "wait 1", "click SignBannerButton", "wait 1", "click Card(Clone)", "click pickingButton", "wait 1");
            Play("click pickupDays3", "click deliveryDays2", "click options3", "click callForCostButton", "wait 20", "click signButton", "wait 20");
            int created = 0;
            GameEvents.Get().onContractCreated += contract => created++;

            Play("wait 1", "click ContractBanner(Clone)", "wait 1");

            ContractPaper paper = SigningUI.Get().contract;
            Assert.True(paper.pickupDays[(int)Weekday.Thursday].IsChecked());
            Assert.True(paper.options[3].IsChecked());
            Assert.False(paper.signButton.activeSelf);
            Assert.Equal(0, created);
        }

        /// <summary>
        /// An event still queued when the game stops (throttled) is saved with the stack, and the
        /// next start loads it and sends it with its parameters.
        /// </summary>
        [Fact]
        public void AQueuedAnalyticsEventIsSentAfterARestart()
        {
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            Type stackType = typeof(AnalyticsManager).GetNestedType("EventStack", all);
            object stack = Activator.CreateInstance(stackType, true);
            AnalyticsManager.SetUserID("Jane");
            AnalyticsManager.NewEvent("roundEnded");
            AnalyticsManager.AddParameter("week", 3);
            var building = (System.Collections.IList)typeof(AnalyticsManager).GetField("currentEvents", all).GetValue(null);
            ((System.Collections.IList)stackType.GetField("stack", all).GetValue(stack)).Add(building[0]);
            building.Clear();
            stackType.GetMethod("SaveStack").Invoke(stack, null);
            typeof(AnalyticsManager).GetField("eventStack", all).SetValue(null, null);

            TextWriter console = Console.Out;
            var sent = new StringWriter();
            Console.SetOut(sent);
            try { AnalyticsManager.LoadStack(); }
            finally { Console.SetOut(console); }

            Assert.Contains("SetUserId Jane", sent.ToString());
            Assert.Contains("CustomEvent roundEnded {week=3}", sent.ToString());
        }

        /// <summary>
        /// North delivery, then north pickup: the north pickup's event again keeps the day's
        /// status, as every repeated event does.
        /// </summary>
        [Fact]
        public void ARepeatedNorthPickupKeepsTheDaysStatus()
        {
            BannerTrackTraceStatus status = BannerTrackTraceStatus.None.GetStatusAfterEvent(BannerTrackTraceEvent.DeliverNorth).GetStatusAfterEvent(BannerTrackTraceEvent.PickupNorth);

            Assert.Equal(BannerTrackTraceStatus.DeliverNorth_PickupNorth, status.GetStatusAfterEvent(BannerTrackTraceEvent.PickupNorth));
        }

        /// <summary>
        /// Both providers join in week 1, so the round starts with no card; their cards come when
        /// they join.
        /// </summary>
        [Fact]
        public void ProvidersThatJoinLaterGetTheirCards()
        {
            Load(data => data.providers.ForEach(provider => provider.weekActivate = 1));

            Until(() => GameClock.Get().Date.CompareTo(new Date(1, Weekday.Tuesday)) >= 0);

            Assert.Equal(2, CardWheel.Get().cards.Count);
        }

        /// <summary>
        /// A provider's prices are learned by calling for them: until then the paper shows the
        /// call for cost and refuses to sign.
        /// </summary>
        [Fact]
        public void APaperWantsThePricesCalledForBeforeItSigns()
        {
            DeskScene.Load();
            Play("click startButton", "click OrderLetter(Clone)", "wait 1", "click CloseSigning", "wait 1", "click SignBannerButton", "wait 1", "click Card(Clone)", "click pickingButton", "wait 1");

            Play("click pickupDays1", "click deliveryDays2", "click signButton");

            ContractPaper paper = SigningUI.Get().contract;
            Assert.True(paper.callForCostButton.gameObject.activeSelf);
            Assert.Equal(Localization.GetText(LocalizationTag.CONTRACT_NOPRICE), paper.responseField.text);
        }

        /// <summary>
        /// Rail works between Port and South touch no leg of North Rail's route via North.
        /// </summary>
        [Fact]
        public void AnIncidentOnAnotherEdgeLeavesTheContractAlone()
        {
            ScenarioCollection data = Read(change =>
            {
                change.scenarios[0].incidents[0].edges[0].routeEdge = "PortToSouth";
                change.scenarios[0].incidents[0].modalities[0].modality = "Train";
            });
            Scenario scenario = data.scenarios[0];

            var contract = new ContractState(new OrderState(scenario.orders[0]), new ProviderState(data.providers[1]));

            Assert.False(scenario.incidents[0].AffectsContract(contract));
        }

        /// <summary>
        /// A round started again on the same log after its file was written: the new round's file
        /// holds only its own event.
        /// </summary>
        [Fact]
        public void ANewRoundsLogFileHoldsOnlyItsOwnEvents()
        {
            DeskScene.Load();
            LoggedEvents logged = LoggedEvents.Get();
            logged.AddEvent(new SimEvent_BaseShipmentEvent());
            logged.WriteToFile();

            logged.SetScenario("Standard", ScenarioImporter.scenarios[1]);
            logged.AddEvent(new SimEvent_BaseShipmentEvent());
            logged.WriteToFile();

            FileInfo file = new DirectoryInfo("Output").GetFiles("*.json", SearchOption.AllDirectories).OrderBy(f => f.LastWriteTimeUtc).Last();
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(File.ReadAllText(file.FullName), "\"eventName\""));
        }

        /// <summary>
        /// North Rail includes the last mile but has a CO2 figure for its rail leg only: the least
        /// CO2 it uses is that leg's.
        /// </summary>
        [Fact]
        public void AMissingLastMileCO2FigureLeavesTheFirstLegs()
        {
            var data = JsonUtility.FromJson<ScenarioCollection>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data/ScenarioCollection.json")));
            Provider rail = data.providers[1];
            rail.routeCO2.RemoveAt(1);
            rail.Preprocess();

            bool exact;
            Assert.Equal(4, rail.GetMinimumCO2Usage(out exact));
        }

        /// <summary>
        /// Every desk after the first, as one that a scenario picked at the menu loads, logs its
        /// round under the collection's version.
        /// </summary>
        [Fact]
        public void EveryRoundLogsTheCollectionsVersion()
        {
            DeskScene.Load();
            DeskScene.Load();

            var logged = (LoggedTypes)typeof(LoggedEvents).GetField("loggedData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(LoggedEvents.Get());
            Assert.Equal("Standard", logged.versionName);
        }

        [Fact]
        public void ValidationReportListsTheProvidersOfAnUpdateWithAnUnknownIncident()
        {
            Assert.Null(Read(data => data.scenarios[0].updates[0].incidentID = "BRIDGE"));

            Assert.Contains("Status update BRIDGE-DIR lists an invalid 'incidentID' BRIDGE.", File.ReadAllText(Report));
        }
    }
}
