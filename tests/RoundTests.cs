/*
 * Plays rounds of the desk scene by stepping the engine one fixed frame at a time, recording what
 * GameEvents raises, and checks the clock, scoring and round statistics against numbers worked out
 * from the scenario data. Each test loads its own desk through DeskScene.Load and reads the
 * simulation parts only after that load. The assembly attribute below turns off parallel test
 * runs, since all tests drive the one engine reached through EngineHost's static members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class RoundTests
    {
        /// <summary>
        /// Seconds per frame in RunUntil; a 200-second limit is at most 800 frames.
        /// </summary>
        const float FrameStep = 0.25f;

        /// <summary>
        /// The simulation's parts of build scene 1, built by the player's own scene builder on the
        /// data file's scenario.
        /// </summary>
        class Desk
        {
            /// <summary>
            /// Initialisers look the parts up when a Desk is made, so one must be built only after
            /// the scene is loaded, as BuildDesk does.
            /// </summary>
            public GameEvents events = GameEvents.Get();
            public GameClock clock = GameClock.Get();
            public GameScoring scoring = UnityEngine.Object.FindObjectOfType<GameScoring>();
            public GameState state = UnityEngine.Object.FindObjectOfType<GameState>();
        }

        static Desk BuildDesk()
        {
            DeskScene.Load();
            return new Desk();
        }

        /// <summary>
        /// Tests done before each frame and stops at the first true or when the time limit is
        /// reached; hitting the limit is not a failure, so callers assert the outcome afterwards.
        /// </summary>
        static void RunUntil(Func<bool> done, float maxSeconds)
        {
            for (float time = 0.0f; !done() && time < maxSeconds; time += FrameStep)
                EngineHost.Frame(FrameStep);
        }

        [Fact]
        public void RoundCarriesContractedShipmentsAndEndsWithMatchingStats()
        {
            Desk desk = BuildDesk();
            var activated = new List<OrderState>();
            var completed = new List<Shipment>();
            var statusChanges = new List<ContractStatus>();
            var ceoMessages = new List<CEOMessageState>();
            var updates = new List<StatusUpdateState>();
            RoundStats roundStats = null;
            // Handlers record every event in order; roundStats stays null until the round ends,
            // which also makes it the stop condition for the second run.
            desk.events.onOrderActivated += orderState => activated.Add(orderState);
            desk.events.onShipmentCompleted += shipment => completed.Add(shipment);
            desk.events.onContractStatusChange += (contract, oldStatus, newStatus) => statusChanges.Add(newStatus);
            desk.events.onCEOMessageAvailable += message => ceoMessages.Add(message);
            desk.events.onStatusUpdateAvailable += update => updates.Add(update);
            desk.events.onRoundEnded += (scenario, state, stats) => roundStats = stats;

            // Single throws unless the scenario has exactly one order of each of these priorities
            // and one provider with ID DIR.
            OrderState high = desk.state.GetOrderStates().Single(o => o.Order.productTypeEnum == ProductType.HighPriority);
            OrderState low = desk.state.GetOrderStates().Single(o => o.Order.productTypeEnum == ProductType.LowPriority);
            ProviderState direct = desk.state.GetProviderStates().Single(p => p.Provider.ID == "DIR");

            desk.clock.UnPauseClock();
            // The clock starts paused; the high priority order turns active on Monday of week 1.
            RunUntil(() => high.Status == OrderStatus.Active, 200.0f);
            Assert.Equal(new Date(1, Weekday.Monday), desk.clock.Date);

            // Departs Tuesday, two days underway; the order must accept the draft before it is
            // confirmed.
            ContractState contract = GameInput.CreateDraftContract(high, direct);
            contract.SetDepartureDay(Weekday.Tuesday);
            contract.SetDaysUnderway(2);
            Assert.Equal(AcceptContractResult.Accepted, high.AcceptsNewContract(contract));
            GameInput.ConfirmContract(contract);

            RunUntil(() => roundStats != null, 400.0f);

            // The round ends on its RoundEndTask date, with both orders activated on the way.
            Assert.NotNull(roundStats);
            Assert.Equal(new Date(4, Weekday.Monday), desk.clock.Date);
            Assert.True(desk.clock.IsPaused);
            // High activates before low, and the contract changed status once, to Active.
            Assert.Equal(new[] { high, low }, activated);
            Assert.Equal(new[] { ContractStatus.Active }, statusChanges);

            // The contract carried the high priority shipments of weeks 1 and 2 to Desti; the
            // roadworks of week 2 delayed the second by a day and its provider said so.
            Assert.Equal(2, completed.Count);
            Assert.All(completed, s => Assert.Equal(Location.Desti, s.Location));
            Assert.All(completed, s => Assert.Same(contract, s.InitialContract));
            Assert.All(completed, s => Assert.False(s.IsTooLate));
            // The two shipments together bring 8 TEU, all of it counted on time below.
            Assert.Equal(8, high.ArrivedTEU);
            Assert.Contains(updates, u => u.StatusUpdateType == StatusUpdateType.OpeningMessage && u.Context.daysDelay == 1);
            Assert.Contains(updates, u => u.StatusUpdateType == StatusUpdateType.ClosingMessage);
            // Nobody carried the low priority goods, so the CEO asked after them.
            Assert.Equal(ProductType.LowPriority, Assert.Single(ceoMessages).CEOMessage.productTypeEnum);

            // Each departure cost the weekly price and CO2 per TEU of the route.
            Assert.Equal(2 * 4 * 100, desk.scoring.Cost);
            Assert.Equal(2 * 4 * 10, desk.scoring.CO2);
            // High reaches 1 and low, with nothing carried, 0; no medium priority order was
            // activated, so its reliability is NaN rather than 0.
            Assert.Equal(1.0f, desk.scoring.GetProductTypeReliability(ProductType.HighPriority));
            Assert.Equal(0.0f, desk.scoring.GetProductTypeReliability(ProductType.LowPriority));
            Assert.True(float.IsNaN(desk.scoring.GetProductTypeReliability(ProductType.MediumPriority)));

            RoundStats.ProductStats highStats = roundStats.productStats[ProductType.HighPriority];
            Assert.Equal(1, highStats.totalOrders);
            Assert.Equal(8, highStats.totalTEU);
            Assert.Equal(2, highStats.shipmentsOnTime);
            Assert.Equal(8, highStats.teuOnTime);
            Assert.Equal(1.0f, highStats.percentageShipmentsOnTime);
            Assert.Equal(desk.scoring.Cost, highStats.costs);
            // 800 in costs over 8 TEU gives 100 per TEU.
            Assert.Equal(100.0f, highStats.costsPerTEU);
            Assert.Equal(desk.scoring.CO2, highStats.emissions);
            Assert.Equal(1, highStats.GetProviderUsedCount(direct.Provider));
            Assert.Equal(1, highStats.trackTraceChosen);

            RoundStats.ProductStats lowStats = roundStats.productStats[ProductType.LowPriority];
            // The two uncarried low priority shipments hold 4 TEU between them.
            Assert.Equal(2, lowStats.shipmentsMissing);
            Assert.Equal(4, lowStats.teuMissing);
            Assert.Equal(0.0f, lowStats.percentageShipmentsOnTime);
            Assert.Equal(0, lowStats.costs);

            Assert.Equal(2, roundStats.totalStats.totalOrders);
            Assert.Equal(2, roundStats.totalStats.shipmentsOnTime);
            Assert.Equal(2, roundStats.totalStats.shipmentsMissing);
            // 2 shipments on time out of 4 in all (2 on time, 2 missing) gives 0.5.
            Assert.Equal(0.5f, roundStats.totalStats.percentageShipmentsOnTime);
            Assert.Equal(desk.scoring.Cost, roundStats.totalStats.costs);
            Assert.Equal(1, roundStats.totalStats.GetProviderUsedCount(direct.Provider));
        }

        /// <summary>
        /// Frames longer than a day part must still raise every part, in order, across the week.
        /// </summary>
        [Fact]
        public void ClockRaisesEveryDayPartInOrderOnLongFrames()
        {
            Desk desk = BuildDesk();
            var raised = new List<string>();
            desk.events.onWeekStarted += week => raised.Add("week " + week);
            desk.events.onDayStarted += date => raised.Add("start " + date);
            desk.events.onEveningStarted += date => raised.Add("evening " + date);
            desk.events.onDayEnded += date => raised.Add("end " + date);
            // One second per day, so each 0.75-second frame is three quarters of a day.
            desk.clock.SetDayDuration(1.0f);

            // Once unpaused, ten frames make 7.5 days: all of week 0 and half of week 1's Monday,
            // whose start and evening are raised by then but not its end.
            desk.clock.UnPauseClock();
            // 0.75 of a day per frame: some frames hold two day parts.
            for (int i = 0; i < 10; i++)
                EngineHost.Frame(0.75f);

            var expected = new List<string> { "week 0" };
            // Adds start, evening and end for each day of week 0, from Monday until AddDaysToDate
            // reaches week 1.
            for (Date date = new Date(0, Weekday.Monday); date.week == 0; date = Date.AddDaysToDate(date, 1))
            {
                expected.Add("start " + date);
                expected.Add("evening " + date);
                expected.Add("end " + date);
            }
            expected.Add("week 1");
            expected.Add("start 1-Monday");
            expected.Add("evening 1-Monday");
            Assert.Equal(expected, raised);
        }
    }
}
