// Build scene 1, the game desk: the simulation, the desk's screens and props, the prefabs that
// letters, cards, banners, messages, tracers and report sheets are pooled from, and the buttons
// wired to the handlers that only a scene calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Build scene 1. The singletons initialise in list order: the shared parts, the
        /// simulation, the desk's screens (which subscribe to the game's events there), then the
        /// ScenarioImporter, as it schedules the round and raises onRoundStarted, then the clock
        /// display, as it labels the weeks from the scenario's base week, and the signing screen
        /// last, as it puts the card wheel away only after the round start dealt the cards. The
        /// event logger is a scene object ahead of the root: it has subscribed before the import.
        /// </summary>
        static void BuildDesk()
        {
            Transform root, prefabs;
            SingletonManager manager = Root("Desk", out root, out prefabs);
            BuildShared(manager, root, prefabs);

            GameEvents events = Singleton<GameEvents>(manager, root);
            GameClock clock = Singleton<GameClock>(manager, root);
            LoggedEvents logged = Singleton<LoggedEvents>(manager, root);
            GameState state = Blanks.Add<GameState>("GameState", root);
            GameScoring scoring = Blanks.Add<GameScoring>("GameScoring", root);
            GameSimulation simulation = Blanks.Add<GameSimulation>("GameSimulation", root);
            GameObject logger = Blanks.Object("GameEventLogger", null);
            logger.SetActive(false);
            logger.AddComponent<GameEventLogger>().events = events;
            Blanks.Add<GameConsoleCommands>("GameConsoleCommands", root);
            Singleton<TutorialManager>(manager, root);
            Singleton<TutorialHelperUI>(manager, root);

            BuildIcons(manager, root);
            BuildHeadsUp(manager, root);
            BuildMail(manager, root, prefabs);
            BuildSigning(manager, root, prefabs);
            BuildPlayField(manager, root, prefabs);
            BuildPhone(manager, root, prefabs);
            BuildTrackTrace(manager, root, prefabs);
            BuildReport(manager, root, prefabs);

            Last<ScenarioImporter>(manager);
            Last<TimerUI>(manager);
            Last<SigningUI>(manager);
            Link(root, events, clock, logged, state, scoring, simulation);
            logger.SetActive(true);
            Wake(root);
        }

        /// <summary>
        /// One sprite for each value of the enum that indexes each list.
        /// </summary>
        static void BuildIcons(SingletonManager manager, Transform root)
        {
            IconManager icons = Part<IconManager>(manager, root);
            Size(icons.providerLogos, Count<ProviderIcon>());
            // Index 3 of these two holds the multi-modality icon.
            Size(icons.modalityIcons, Count<Modality>() + 1);
            Size(icons.modalityContractIcons, Count<Modality>() + 1);
            Size(icons.smallModalityIcons, Count<Modality>());
            Size(icons.routeIcons, Count<RouteType>());
            // 9 and 10: port to north or south with the last mile available.
            Size(icons.routeOptionsIcons, 11);
            Size(icons.contractOptionIconsEnabled, (int)ContractOption.Total);
            Size(icons.contractOptionIconsDisabled, (int)ContractOption.Total);
            Size(icons.contractTrackTraceService, 2);
            Size(icons.optionAvailabilityIcons, Count<OptionAvailability>());
            foreach (List<Sprite> products in new[] { icons.productIconsLetterBG, icons.productIconsLetter, icons.productIconsLarge, icons.productIconsSmall, icons.productIconsContract })
                Size(products, Count<ProductType>());
            Size(icons.bannerTrackAndTraceIcons, Count<BannerTrackTraceStatus>());
            Blanks.Fill(icons);
        }

        /// <summary>
        /// The start overlay and menu, the clock, the watch and the scores.
        /// </summary>
        static void BuildHeadsUp(SingletonManager manager, Transform root)
        {
            MenuUI menu = Blanks.Fill(Part<MenuUI>(manager, root));
            menu.startButton.transform.SetParent(menu.startContainer);
            menu.scenarioCard.transform.SetParent(menu.startContainer);
            Fade(menu);
            OnClick(menu.startButton, menu.GameStart);
            OnClick(menu.menuExitButton.transform, menu.CloseMenu);
            NewButton("MenuButton", root, menu.ShowMenu);
            NewButton("BackToMainMenu", menu.transform, menu.BackToMainMenu);

            TimerUI timer = Part<TimerUI>(manager, root);
            Size(timer.textFieldsShortDays, 7);
            Size(timer.textFieldsWeekIndicators, 14);
            Size(timer.textFieldsWeek, 1);
            Size(timer.textFieldsDay, 1);
            Size(timer.textFieldsTime, 1);
            timer.lightsDay = Row<Image>("lightsDay", timer.transform, 7);
            timer.beamLightWeek = Beam("beamLightWeek", timer.transform);
            timer.beamLightDay = Beam("beamLightDay", timer.transform);
            Blanks.Fill(timer, "beamLightTime");

            Fade(Blanks.Fill(Part<WatchesUI>(manager, root)));
            Blanks.Fill(Part<KpiUI>(manager, root));
        }

        /// <summary>
        /// A beam light picks one of its sprites at each change.
        /// </summary>
        static BeamerLightMutator Beam(string name, Transform parent)
        {
            BeamerLightMutator beam = Blanks.Object(name, parent).AddComponent<BeamerLightMutator>();
            beam.spriteOptions.Add(null);
            return Blanks.Fill(beam);
        }

        /// <summary>
        /// The newspaper and the order letters; an opened letter leaves the desk.
        /// </summary>
        static void BuildMail(SingletonManager manager, Transform root, Transform prefabs)
        {
            NewspaperUI newspaper = Blanks.Fill(Part<NewspaperUI>(manager, root));
            // The week's news stays on the desk until Wednesday.
            newspaper.hideNewspaperFrom = Weekday.Wednesday;
            Fade(newspaper);
            newspaper.newspaperOnDesk.transform.SetParent(root);
            Fade(newspaper.newspaperOnDesk);
            OnClick(newspaper.newspaperOnDesk, newspaper.Open);
            NewButton("CloseNewspaper", newspaper.transform, newspaper.Close).AddComponent<CloseArea>();

            OrderLetter letter = Blanks.Object("OrderLetter", prefabs).AddComponent<OrderLetter>();
            Size(letter.productTypeStickers, Count<ProductType>());
            Size(letter.productTypeLogos, Count<ProductType>());
            Blanks.Fill(letter);
            Fade(letter, "").disableMyself = true;
            Click(letter, letter, "OpenLetter");

            OrderLettersUI letters = Part<OrderLettersUI>(manager, root);
            letters.orderPrefab = letter;
            Blanks.Fill(letters);
        }

        /// <summary>
        /// The signing screen: order paper, card wheel with a card per provider, the provider's
        /// laptop page and the contract paper with its day and option boxes.
        /// </summary>
        static void BuildSigning(SingletonManager manager, Transform root, Transform prefabs)
        {
            SigningUI signing = Part<SigningUI>(manager, root);

            OrderPaper paper = Part<OrderPaper>(manager, signing.transform);
            Size(paper.productTypeIcons, Count<ProductType>());
            signing.orderPaper = Blanks.Fill(paper);

            ContactCard card = Blanks.Object("Card", prefabs).AddComponent<ContactCard>();
            card.button = card.gameObject.AddComponent<Button>();
            Click(card, card, "PickMe");
            CardWheel wheel = Part<CardWheel>(manager, signing.transform);
            wheel.cardPrefabs.Add(Blanks.Fill(card));
            wheel.popDuration = wheel.unpopDuration = 0.5f;
            signing.cardWheel = Blanks.Fill(wheel);
            OnClick(wheel.pickingButton.transform, wheel.PickCurrentCard);

            ProviderInfoLaptop laptop = Part<ProviderInfoLaptop>(manager, signing.transform);
            laptop.availabilityDays = Row<Text>("availabilityDays", laptop.transform, 7);
            // Days underway 0 to 5, then the suffix.
            laptop.deliveryDays = Row<Text>("deliveryDays", laptop.transform, 7);
            laptop.reviewStars = Row<Image>("reviewStars", laptop.transform, 5);
            signing.laptop = Blanks.Fill(laptop);

            ContractPaper contract = Part<ContractPaper>(manager, signing.transform);
            for (int i = 0; i < 7; i++)
                contract.pickupDays.Add(Box("pickupDays" + i, contract.transform, "pickup"));
            for (int i = 0; i < 6; i++)
                contract.deliveryDays.Add(Box("deliveryDays" + i, contract.transform, "delivery"));
            for (int i = 0; i < 4; i++)
                contract.options.Add(Box("options" + i, contract.transform, ""));
            signing.contract = Blanks.Fill(contract);
            // A refusal shows in the response frame and fades out; "sign_response" closes it at once.
            contract.responseField.transform.SetParent(contract.responseFrame);
            AlphaPopper2 response = Fade(contract.responseFrame);
            response.transitionLabel = "sign_response";
            response.rvDuration = 3f;
            OnClick(contract.signButton.transform, contract.Sign);
            OnClick(contract.callForCostButton, contract.CallforCost);
            OnClick(contract.callForEmissionsButton, contract.CallForEmissions);
            NewButton("RepickCard", contract.transform, signing.RepickCard);

            Blanks.Fill(signing);
            foreach (Component screen in new Component[] { signing, wheel, laptop, contract })
                Fade(screen);
            signing.cardboxOnDesk.transform.SetParent(root);
            OnClick(signing.cardboxOnDesk.transform, signing.OpenCardBox);
            NewButton("CloseSigning", signing.transform, signing.Close).AddComponent<CloseArea>();
        }

        /// <summary>
        /// The play field's banners: each fades in and out with "display" and goes back to the
        /// pool at the end of its "pool" unpop. A sign banner takes clicks only while it shows.
        /// </summary>
        static void BuildPlayField(SingletonManager manager, Transform root, Transform prefabs)
        {
            PlayFieldUI field = Part<PlayFieldUI>(manager, root);
            Transform ghost = Blanks.Object("Ghost", prefabs).transform;
            field.ghostOrderBannerPrefab = field.ghostContractBannerPrefab = field.ghostSignBannerPrefab = ghost;
            GameObject dayBullet = Blanks.Object("DayBullet", prefabs);

            OrderBanner order = Blanks.Object("OrderBanner", prefabs).AddComponent<OrderBanner>();
            Size(order.productTypeIcons, Count<ProductType>());
            Size(order.bannerTrackTracers, 7);
            order.dayBulletPrefab = dayBullet;
            order.weekBulletPrefab = Blanks.Add<WeekBulletScript>("WeekBullet", prefabs);
            field.orderBannerPrefab = Banner(order);
            // Each day's tooltip is the tooltip area of that day's tracer.
            order.bannerTrackTracerTooltips.AddRange(order.bannerTrackTracers.ConvertAll(day => day.tooltipArea));
            Click(order, order, "ViewOrder");

            ContractBanner contract = Blanks.Object("ContractBanner", prefabs).AddComponent<ContractBanner>();
            contract.dayBulletPrefab = dayBullet;
            field.contractBannerPrefab = Banner(contract);
            Click(contract, contract, "ViewContract");
            Click(Blanks.Object("CallProvider", contract.transform).transform, contract, "CallProvider");

            SignBanner sign = Banner(Blanks.Object("SignBanner", prefabs).AddComponent<SignBanner>());
            GameObject signButton = Blanks.Object("SignBannerButton", sign.transform);
            Click(signButton.transform, sign, "StartContractSigning");
            EventsPopper shown = sign.gameObject.AddComponent<EventsPopper>();
            shown.transitionLabel = "display";
            Persist(shown, "fwEventEnd", signButton, "SetActive", true);
            Persist(shown, "rvEventStart", signButton, "SetActive", false);
            field.signBannerPrefab = sign;

            Blanks.Fill(field, "spaceBannerPrefab");
        }

        static T Banner<T>(T banner) where T : BaseBanner
        {
            Blanks.Fill(banner, "ghost");
            Fade(banner, "display");
            EventsPopper pool = banner.gameObject.AddComponent<EventsPopper>();
            pool.transitionLabel = "pool";
            Persist(pool, "rvEventEnd", banner, "PoolBanner");
            return banner;
        }

        /// <summary>
        /// The phone: its screens switch at the end of a "screen" transition.
        /// </summary>
        static void BuildPhone(SingletonManager manager, Transform root, Transform prefabs)
        {
            PhoneUI phone = Part<PhoneUI>(manager, root);
            CallProviderUI call = Blanks.Fill(Part<CallProviderUI>(manager, phone.transform));
            InboxMessage message = Blanks.Add<InboxMessage>("InboxMessage", prefabs);
            Click(message, message, "OpenMessage");
            InboxUI inbox = Part<InboxUI>(manager, phone.transform);
            inbox.inboxMessagePrefab = message;
            phone.callUI = call;
            phone.inboxUI = Blanks.Fill(inbox);
            phone.contractWindowPrefab = Blanks.Fill(Blanks.Object("ContractWindow", prefabs).AddComponent<Follow>(), "toFollow");
            Blanks.Fill(phone);
            call.responseField.transform.SetParent(call.responseFrame.transform);

            Fade(phone, "phone");
            EventsPopper screen = phone.gameObject.AddComponent<EventsPopper>();
            screen.transitionLabel = "screen";
            screen.fwEventEnd.AddListener(phone.SwitchScreen);
            screen.rvEventEnd.AddListener(phone.SwitchScreen);
            phone.phoneOnDesk.transform.SetParent(root);
            OnClick(phone.phoneOnDesk.transform, phone.OpenInbox);
            OnClick(phone.closeButton.transform, phone.Close);
            phone.closeButton.AddComponent<CloseArea>();
            OnClick(call.hangupButton, call.HangUp);
            ContractInquiryUI inquiry = phone.contractUI;
            NewButton("CallForInformation", inquiry.transform, inquiry.CallForInformation);
            NewButton("CallToAdjust", inquiry.transform, inquiry.CallToAdjust);
            NewButton("CallToCancel", inquiry.transform, inquiry.CallToCancel);
            NewButton("CallToPause", inquiry.transform, inquiry.CallToPause);
            NewButton("BackToInbox", phone.messageUI.transform, phone.messageUI.Back);
        }

        static void BuildTrackTrace(SingletonManager manager, Transform root, Transform prefabs)
        {
            TrackTraceUI trackTrace = Part<TrackTraceUI>(manager, root);
            trackTrace.shipmentTracerPrefab = Blanks.Add<ShipmentPathTracer>("ShipmentTracer", prefabs);
            Blanks.Fill(trackTrace, "routeTester");
            Fade(trackTrace);
            trackTrace.laptopOnDesk.transform.SetParent(root);
            OnClick(trackTrace.laptopOnDesk.transform, trackTrace.Open);
            NewButton("CloseTrackTrace", trackTrace.transform, trackTrace.Close).AddComponent<CloseArea>();
        }

        /// <summary>
        /// The round-end report: an announcement, then the score screen with a tab and a sheet
        /// of columns per report.
        /// </summary>
        static void BuildReport(SingletonManager manager, Transform root, Transform prefabs)
        {
            RegularColumn column = Blanks.Object("Column", prefabs).AddComponent<RegularColumn>();
            column.headerCellPrefab = Blanks.Add<HeaderCell>("HeaderCell", prefabs);
            column.textCellPrefab = Blanks.Add<TextCell>("TextCell", prefabs);
            column.iconCellPrefab = Blanks.Add<IconCell>("IconCell", prefabs);
            column.numberCellPrefab = Blanks.Add<NumberCell>("NumberCell", prefabs);
            column.emptyCellPrefab = Blanks.Add<EmptyCell>("EmptyCell", prefabs);
            Blanks.Fill(column, "dividerPrefab");
            Sheet sheet = Blanks.Object("Sheet", prefabs).AddComponent<Sheet>();
            sheet.columnPrefab = column;
            sheet.columnDividerPrefab = Blanks.Add<DividerColumn>("ColumnDivider", prefabs);
            TabButton tab = Blanks.Add<TabButton>("TabButton", prefabs);
            Click(tab, tab, "OnClick");

            ScoreUI score = Part<ScoreUI>(manager, root);
            score.sheetPrefab = Blanks.Fill(sheet);
            score.tabButtonPrefab = tab;
            Blanks.Fill(score);
            Fade(score);
            Fade(score.endAnnounceScreen, "open report");
            Fade(score.scoreScreen, "open report");
            foreach (Component part in new Component[] { score.endTitle, score.scenarioTitle, score.openEndReportButtonLabel })
                part.transform.SetParent(score.endAnnounceScreen);
            foreach (Component part in new Component[] { score.titleField, score.tabsContainer, score.sheetsContainer, score.nextButton })
                part.transform.SetParent(score.scoreScreen);
            NewButton("OpenReport", score.endAnnounceScreen, score.OpenReport);
            score.nextButton.onClickAction.AddListener(score.NextLevelRequest);
        }

        /// <summary>
        /// A checkbox of the contract paper; a radio group lets one box of the group be checked.
        /// Its icon sits in a frame of its own, which the box hides when it has no icon.
        /// </summary>
        static Checkbox Box(string name, Transform parent, string radioGroup)
        {
            Checkbox box = Blanks.Object(name, parent).AddComponent<Checkbox>();
            box.iconObject = Blanks.Object("iconObject", Blanks.Object("IconFrame", box.transform).transform).AddComponent<Image>();
            box.onLoadRadioGroup = radioGroup;
            OnClick(box, box.OnPointerClick);
            return Blanks.Fill(box, "onLoadIcon");
        }

        /// <summary>
        /// A component of the scene on a new object named after its type, not yet filled, so that
        /// list sizes and prefabs can be set first; a singleton joins the manager's list.
        /// </summary>
        static T Part<T>(SingletonManager manager, Transform parent) where T : Component
        {
            T part = Blanks.Object(typeof(T).Name, parent).AddComponent<T>();
            InternalSingletonBaseMethodsBehaviour singleton = part as InternalSingletonBaseMethodsBehaviour;
            if (singleton != null)
                manager.singletons.Add(singleton);
            return part;
        }

        static void Last<T>(SingletonManager manager)
        {
            InternalSingletonBaseMethodsBehaviour singleton = manager.singletons.Find(s => s is T);
            manager.singletons.Remove(singleton);
            manager.singletons.Add(singleton);
        }

        static void Size<T>(List<T> list, int count)
        {
            while (list.Count < count)
                list.Add(default(T));
        }

        static int Count<TEnum>()
        {
            return Enum.GetValues(typeof(TEnum)).Length;
        }

        /// <summary>
        /// An object whose children, each with a T, the code reaches by index.
        /// </summary>
        static Transform Row<T>(string name, Transform parent, int count) where T : Component
        {
            Transform row = Blanks.Object(name, parent).transform;
            for (int i = 0; i < count; i++)
                Blanks.Object(name + i, row).AddComponent<T>();
            return row;
        }

        static GameObject NewButton(string name, Transform parent, UnityAction action)
        {
            GameObject button = Blanks.Object(name, parent);
            OnClick(button.transform, action);
            return button;
        }

        static AlphaPopper2 Fade(Component component, string transitionLabel)
        {
            AlphaPopper2 popper = Fade(component);
            popper.transitionLabel = transitionLabel;
            return popper;
        }

        /// <summary>
        /// A button on a prefab: its listener is kept as a Listener, so the clones have it too.
        /// </summary>
        static void Click(Component button, UnityEngine.Object target, string method)
        {
            Button clickable = button.GetComponent<Button>() ?? button.gameObject.AddComponent<Button>();
            Persist(clickable, "onClick", target, method);
        }

        static void Persist(Component source, string eventName, UnityEngine.Object target, string method, bool? argument = null)
        {
            Listener listener = source.gameObject.AddComponent<Listener>();
            listener.source = source;
            listener.eventName = eventName;
            listener.target = target;
            listener.method = method;
            listener.hasArgument = argument.HasValue;
            listener.argument = argument.GetValueOrDefault();
        }

        /// <summary>
        /// The scene's references to the simulation's parts: every empty serialised field of a
        /// part's type, on every script of the scene, points at the scene's one part.
        /// </summary>
        static void Link(Transform root, params Component[] parts)
        {
            foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                foreach (FieldInfo field in Blanks.SerializedFields(behaviour))
                {
                    Component part = Array.Find(parts, p => p.GetType() == field.FieldType);
                    if (part != null && field.GetValue(behaviour) == null)
                        field.SetValue(behaviour, part);
                }
            }
        }
    }

    /// <summary>
    /// A listener as a scene or prefab file keeps it: the event's owner and name, the target and
    /// its method, with a bool argument if it takes one. Its fields are serialised, so a clone
    /// made by Instantiate has its own, pointing into the clone; it joins the event when its
    /// object wakes. (Listeners added in code are not copied to clones.)
    /// </summary>
    public class Listener : MonoBehaviour
    {
        public Component source;
        public string eventName;
        public UnityEngine.Object target;
        public string method;
        public bool hasArgument;
        public bool argument;

        void Awake()
        {
            Type sourceType = source.GetType();
            PropertyInfo property = sourceType.GetProperty(eventName);
            UnityEvent unityEvent = (UnityEvent)(property != null ? property.GetValue(source) : sourceType.GetField(eventName).GetValue(source));
            MethodInfo call = target.GetType().GetMethod(method, hasArgument ? new[] { typeof(bool) } : Type.EmptyTypes);
            UnityEngine.Object receiver = target;
            object[] arguments = hasArgument ? new object[] { argument } : null;
            unityEvent.AddListener(() => call.Invoke(receiver, arguments));
        }
    }
}
