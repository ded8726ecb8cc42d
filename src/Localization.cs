/// <summary>
/// Handles all text strings and translations in form of keys.
/// </summary>
public class Localization : SingletonBehaviour<Localization> {

    /// <summary>
    /// From key to trans.
    /// </summary>
    private static string MapTag(LocalizationTag tag) {
        // MapTag looks up a fixed English text for one tag through a single switch, with no
        // dictionary or loaded data, so adding a language or a text means editing this switch. It
        // has three outcomes: a tag with a case gives its text, NONE and a few tooltip tags give
        // an empty string that shows as blank, and a tag with no case falls through to the null
        // return at the end, which GetText and GetTextOffsetted turn into "#ERROR".
        switch (tag) {
            case LocalizationTag.LOADING: return "Loading";
            case LocalizationTag.ERROR_IMPOSSIBLE: return "Impossible error... wtf how??";
            // NONE maps to string.Empty on purpose, so it renders as nothing instead of hitting
            // the null fallback and showing "#ERROR".
            case LocalizationTag.NONE: return string.Empty;

            // Preseed order strings
            case LocalizationTag.WEEK_START_NORMAL: return "Startup week";
            // WEEK_PREFIX is a bare word with no number; the week number is appended elsewhere,
            // while the WEEK unit template in mapUnit builds the whole "Week {value}" in one step.
            case LocalizationTag.WEEK_PREFIX: return "Week";
            // WEEK_START_SMALL is the short form of WEEK_START_NORMAL, in the same way that
            // WEEK_SHORT ("w{value}") shortens WEEK in mapUnit.
            case LocalizationTag.WEEK_START_SMALL: return "WS";

            // Text in weeks
            case LocalizationTag.WEEK_THIS: return "this week";
            // These two are lower case and have no trailing punctuation, so they read as fragments
            // placed inside a longer sentence.
            case LocalizationTag.WEEK_PREVIOUS: return "previous week";

            // Startup week text
            case LocalizationTag.QUARTER_TUTORIAL: return "QT";

            // Definition of order strings (1 per day of week) (shorthands as well)
            case LocalizationTag.DAY_0: return "Monday";         // 0
            // Because GetTextOffsetted adds an int to the tag, DAY_0 plus 0..6 reaches these seven
            // cases, but only if the enum declares DAY_0..DAY_6 with consecutive values in this
            // order. For example, DAY_0 offset by 4 gives DAY_4, which is "Friday".
            case LocalizationTag.DAY_1: return "Tuesday";        // 1
            case LocalizationTag.DAY_2: return "Wednesday";      // 2
            case LocalizationTag.DAY_3: return "Thursday";       // 3
            case LocalizationTag.DAY_4: return "Friday";         // 4
            case LocalizationTag.DAY_5: return "Saturday";       // 5
            case LocalizationTag.DAY_6: return "Sunday";         // 6
            // The short day names repeat the 0..6 order of the full names, so the same offset
            // picks the matching short form. For example, DAY_SHORT_0 offset by 2 gives "Wed".
            case LocalizationTag.DAY_SHORT_0: return "Mon";      // 0
            case LocalizationTag.DAY_SHORT_1: return "Tue";      // 1
            case LocalizationTag.DAY_SHORT_2: return "Wed";      // 2
            case LocalizationTag.DAY_SHORT_3: return "Thu";      // 3
            case LocalizationTag.DAY_SHORT_4: return "Fri";      // 4
            case LocalizationTag.DAY_SHORT_5: return "Sat";      // 5
            case LocalizationTag.DAY_SHORT_6: return "Sun";      // 6

            // Text for amount of days for delivery action
            case LocalizationTag.DELIVER_DAYS_0: return "same day";
            // The delivery-day texts run from 0 ("same day") to 5. An offset from DELIVER_DAYS_0
            // beyond 5 leaves this group: it lands on whatever tag has that underlying value, or
            // on "#ERROR" when that value has no case here.
            case LocalizationTag.DELIVER_DAYS_1: return "1 day";
            case LocalizationTag.DELIVER_DAYS_2: return "2 days";
            case LocalizationTag.DELIVER_DAYS_3: return "3 days";
            case LocalizationTag.DELIVER_DAYS_4: return "4 days";
            case LocalizationTag.DELIVER_DAYS_5: return "5 days";

            // Smaller labels
            case LocalizationTag.LABEL_PROVIDER: return "LSP";
            // Labels in this group are single nouns without a colon or value; each is a caption
            // that sits next to a value formatted elsewhere, often by GetValue.
            case LocalizationTag.LABEL_TEU: return "TEU";
            case LocalizationTag.LABEL_WEEKLY: return "Weekly";
            case LocalizationTag.LABEL_PERIOD: return "Period";
            case LocalizationTag.LABEL_ROUTE: return "Route";
            case LocalizationTag.LABEL_PRIORITY: return "Priority";
            case LocalizationTag.LABEL_CONTRACT: return "Contract";
            case LocalizationTag.LABEL_ORDER: return "Order";
            case LocalizationTag.LABEL_MODALITY: return "Modality";
            // The tag is named COST but the visible caption is "Price"; the tag name and the
            // wording do not have to match.
            case LocalizationTag.LABEL_COST: return "Price";
            case LocalizationTag.LABEL_WEEKS: return "Weeks";
            case LocalizationTag.LABEL_EXP_EMISSIONS: return "Exp. emissions";
            case LocalizationTag.LABEL_LSP_DEPARTURE_DAYS: return "Departure days";
            case LocalizationTag.LABEL_DELIVERY_FROM: return "Available from";
            case LocalizationTag.LABEL_DELIVERY_TIME: return "Delivery time";
            case LocalizationTag.LABEL_DELIVERY_EXPECTED: return "Delivered";
            case LocalizationTag.LABEL_DELIVERY_WEEK_START: return "Start";
            case LocalizationTag.LABEL_DELIVERY_WEEK_END: return "End";
            case LocalizationTag.LABEL_PRODUCT: return "Product";
            case LocalizationTag.LABEL_PICK_UP: return "Pick up";
            case LocalizationTag.LABEL_DELIVERY: return "Delivery";
            case LocalizationTag.LABEL_SERVICES: return "Services";
            case LocalizationTag.LABEL_SIGNATURE: return "Signature";
            // This label returns a fixed literal; nothing in it is derived from the provider data.
            case LocalizationTag.LABEL_WEBSITE_NAME: return "lsp-info.com";
            case LocalizationTag.LABEL_MOTTO: return "Motto";
            case LocalizationTag.LABEL_REVIEW: return "Review";

            // Services
            case LocalizationTag.LABEL_LAST_MILE: return "Last mile";
            // These four service labels repeat word for word under the SERVICE_ and
            // REPORT_SERVICE_ tags further down, but each tag is a separate case. Changing the
            // wording in one place does not change the others.
            case LocalizationTag.LABEL_TRACK_TRACE: return "Track & Trace";
            case LocalizationTag.LABEL_MONEY_BACK: return "Insurance 'money-back guarantee'";
            case LocalizationTag.LABEL_TRUCKING_HINDRANCE: return "Trucking in case of hindrance";

            // "Same" and "day(s)" are parts joined with a number elsewhere. With this suffix the
            // wording does not change for singular and plural, unlike the DELIVER_DAYS_n texts,
            // which handle each count separately.
            case LocalizationTag.LABEL_DELIVERY_SAME_VALUE: return "Same";
            case LocalizationTag.LABEL_DELIVERY_SUFFIX: return "day(s)";
            case LocalizationTag.LABEL_REFUNDED: return "refunded";

            // Service texts (used in message from LSP when contract sent)
            case LocalizationTag.WEEKS_UNTIL: return "until";
            // LAST_MILE has two extra-day variants: a fixed singular text for one day and a plural
            // one that keeps a placeholder.
            case LocalizationTag.SERVICE_LAST_MILE: return "Last mile";
            case LocalizationTag.SERVICE_LAST_MILE_EXTRA_DAY: return "(+1 day)";
            // The "{N}" placeholder comes back unreplaced. GetText does no substitution, so the
            // number must be put in by whoever takes this text. Note that it is "{N}" and not the
            // "{value}" token used by mapUnit and GetValue.
            case LocalizationTag.SERVICE_LAST_MILE_EXTRA_DAYS: return "(+{N} days)";
            case LocalizationTag.SERVICE_TRACK_AND_TRACE: return "Track & Trace";
            case LocalizationTag.SERVICE_LATE_INSURANCE: return "Insurance 'money-back guarantee'";
            case LocalizationTag.SERVICE_HINDRANCE_TRUCKING: return "Trucking in case of hindrance";

            // Product types (H/M/L passively)
            case LocalizationTag.PRODUCT_TYPE_0_PRIO: return "High priority";
            // Index 0, 1 and 2 stand for high, medium and low priority. The _PRIO, _PRIO_VALUE and
            // _NAME sets all follow that order, so one offset from each _0 tag picks matching
            // texts for the same product type.
            case LocalizationTag.PRODUCT_TYPE_1_PRIO: return "Medium priority";
            case LocalizationTag.PRODUCT_TYPE_2_PRIO: return "Low priority";
            case LocalizationTag.PRODUCT_TYPE_0_PRIO_VALUE: return "High";
            case LocalizationTag.PRODUCT_TYPE_1_PRIO_VALUE: return "Medium";
            case LocalizationTag.PRODUCT_TYPE_2_PRIO_VALUE: return "Low";
            // The product names keep the same 0..2 index: high is smartphones, medium is washing
            // machines and low is plugs. This matches the reliability tooltips further down, where
            // LOW mentions plugs and HIGH mentions smartphones.
            case LocalizationTag.PRODUCT_TYPE_0_NAME: return "Smartphone";
            case LocalizationTag.PRODUCT_TYPE_1_NAME: return "Washing machine";
            case LocalizationTag.PRODUCT_TYPE_2_NAME: return "Plugs";
            case LocalizationTag.PRODUCT_TYPE_GENERAL: return "General";

            // Contracting popup texts
            case LocalizationTag.CONTRACT_NOPRICE: return "The price is not filled in yet!";
            // These popup texts are full sentences ending in "!" or ".", unlike the labels above,
            // because they are shown on their own.
            case LocalizationTag.CONTRACT_INVALID: return "The contract is not fully completed!";
            case LocalizationTag.CONTRACT_ACCEPTED: return "Contract accepted!";
            // The two "canceled" reasons match the phone-call failures PHONE_CALL_CONTRACT_OVERLAP
            // and PHONE_CALL_CONTRACT_DISCONNECT below, which are worded differently for the same
            // two cases.
            case LocalizationTag.CONTRACT_OVERLAP: return "Contract canceled: Conflicting contracts.";
            case LocalizationTag.CONTRACT_DISCONNECT: return "Contract canceled: No connection with existing contract.";

            // Phone off texts
            case LocalizationTag.PHONE_INBOX_EMPTY: return "Inbox is empty";
            // The inbox title and the empty-inbox text are separate tags, so an empty inbox can
            // show both.
            case LocalizationTag.PHONE_INBOX_TITLE: return "Inbox";
            case LocalizationTag.PHONE_MESSAGE_TITLE: return "Message";

            // Phone menu actions
            case LocalizationTag.PHONE_CALL_FOR_PAUSE: return "Pause contract";
            // Menu actions are worded as commands, while PHONE_CALL_CONTRACT_* below gives the
            // matching results, for example PAUSE with "Pause contract" and then "Contract
            // paused".
            case LocalizationTag.PHONE_CALL_FOR_ADJUST: return "Adjust contract";
            case LocalizationTag.PHONE_CALL_FOR_STOP: return "Stop contract";
            case LocalizationTag.PHONE_CALL_FOR_INFORMATION: return "Request transport information";
            // These four call-state words are lower case fragments.
            case LocalizationTag.PHONE_CALL_HANG_UP: return "hang up";
            case LocalizationTag.PHONE_CALL_CONNECTING: return "connect";
            case LocalizationTag.PHONE_CALL_CALLING: return "call";
            case LocalizationTag.PHONE_CALL_DISCONNECTED: return "disconnected";
            // USER_DISCONNECTED gives the same text as DISCONNECTED. They are kept as two tags so
            // each case can be reworded on its own without touching the other.
            case LocalizationTag.PHONE_CALL_USER_DISCONNECTED: return "disconnected";

            // Phone call responses
            case LocalizationTag.PHONE_CALL_CONTRACT_PAUSED: return "Contract paused";
            case LocalizationTag.PHONE_CALL_CONTRACT_CANCEL: return "Contract stopped";
            // This gives the same text as the PHONE_CALL_FOR_ADJUST menu action.
            case LocalizationTag.PHONE_CALL_CONTRACT_ADJUST: return "Adjust contract";
            case LocalizationTag.PHONE_CALL_CONTRACT_ACCEPTED: return "Contract signed!";
            case LocalizationTag.PHONE_CALL_CONTRACT_OVERLAP: return "Failed: route overlapping another route";
            case LocalizationTag.PHONE_CALL_CONTRACT_DISCONNECT: return "Failed: no connection with existing contract";
            case LocalizationTag.PHONE_CALL_CONTRACT_INFORMATION_NONE: return "Everything is okay";
            case LocalizationTag.PHONE_CALL_CONTRACT_INFORMATION_SENT: return "There's a message in your inbox";
            // These two tags keep the misspelling "PROVDER" in their names; any reference to them
            // must use that spelling or it will not compile.
            case LocalizationTag.PHONE_CALL_PROVDER_INFORMATION_PRICES: return "The prices of this LSP are now known";
            case LocalizationTag.PHONE_CALL_PROVDER_INFORMATION_EMISSIONS: return "The emission values of this LSP are now known";
            // The unpause pair sits at the end of this group, away from the pause pair.
            case LocalizationTag.PHONE_CALL_FOR_UNPAUSE: return "Resume contract";
            case LocalizationTag.PHONE_CALL_CONTRACT_UNPAUSED: return "Contract resumed";
            case LocalizationTag.PHONE_CALL_BLOCK_BY_TUTORIAL: return "Action unavailable during tutorial";

            // Provider description
            case LocalizationTag.PROVIDER_PRICE_PRETEXT: return "from";
            // "from" and "per TEU" come before and after a price that is formatted elsewhere, so a
            // line reads like "from <price> per TEU".
            case LocalizationTag.PROVIDER_PRICE_POSTTEXT: return "per TEU";
            // These route words are joined with node names to form a route description. ROUTE_FROM
            // and PRICE_PRETEXT both give "from", but they are separate cases.
            case LocalizationTag.PROVIDER_ROUTE_VIA: return "through";
            case LocalizationTag.PROVIDER_ROUTE_TO: return "to";
            case LocalizationTag.PROVIDER_ROUTE_FROM: return "from";
            case LocalizationTag.PROVIDER_ROUTE_DIRECT: return "direct";

            // Node (location)
            case LocalizationTag.NODE_PORT: return "Port";
            // The named node tags and the numbered NODE_0..NODE_3 below give the same four names.
            case LocalizationTag.NODE_NORTH: return "North";
            case LocalizationTag.NODE_SOUTH: return "South";
            case LocalizationTag.NODE_DESTI: return "Desti";

            // Node (location) text used by route description
            case LocalizationTag.NODE_0: return "Port";
            // The numbered nodes are in the order Port, North, South, Desti (0..3), so an index
            // can be turned into a name through GetTextOffsetted from NODE_0. This works only if
            // the enum keeps these four values consecutive.
            case LocalizationTag.NODE_1: return "North";
            case LocalizationTag.NODE_2: return "South";
            case LocalizationTag.NODE_3: return "Desti";

            // Mode of transport
            case LocalizationTag.MODALITY_0: return "Truck";
            // MODALITY_0..2 are indexed like the nodes: 0 is truck, 1 is train and 2 is barge.
            // MODALITY_MULTI is kept apart from that range, so it cannot be reached by an offset
            // from MODALITY_0 unless the enum places it right after.
            case LocalizationTag.MODALITY_1: return "Train";
            case LocalizationTag.MODALITY_2: return "Barge";

            // Multimodal label
            case LocalizationTag.MODALITY_MULTI: return "Multimodal";

            // Option inclusion/availability
            case LocalizationTag.OPTION_AVAILABILITY_INCLUDED: return "Included!";
            // There are three availability states for a contract option: included, available and
            // unavailable.
            case LocalizationTag.OPTION_AVAILABILITY_AVAILABLE: return "Available";
            case LocalizationTag.OPTION_AVAILABILITY_UNAVAILABLE: return "Not available...";

            // Button items
            case LocalizationTag.BUTTON_LSP_PICK: return "Choose LSP";
            // These button texts are plain labels. BUTTON_POPUP_CANCEL and
            // SCENARIO_PICKER_BYPASS_FLOW_CONFIRM_CANCEL are separate tags with different
            // capitalisation.
            case LocalizationTag.BUTTON_CLOSE: return "Close";
            case LocalizationTag.BUTTON_BACK: return "Back";
            case LocalizationTag.BUTTON_CALL_LSP: return "Call LSP";
            case LocalizationTag.BUTTON_SIGN_CONTRACT: return "Sign";
            case LocalizationTag.BUTTON_POPUP_ACCEPT: return "OK";
            case LocalizationTag.BUTTON_POPUP_CANCEL: return "Never mind";
            case LocalizationTag.BUTTON_POPUP_NEXT: return "Next";
            case LocalizationTag.BUTTON_NEXT_LEVEL: return "Next scenario";
            case LocalizationTag.BUTTON_EXIT_GAME: return "Exit game";
            case LocalizationTag.BUTTON_EXIT_SCENARIO: return "Exit scenario";
            case LocalizationTag.BUTTON_EXIT_TO_SCENARIO_PICKER: return "Back to scenario picker";
            case LocalizationTag.BUTTON_CREDITS: return "Credits";
            case LocalizationTag.BUTTON_LICENCE: return "Licence";

            // Popup titles
            case LocalizationTag.REPORT_TITLE: return "Final report: ";
            // REPORT_TITLE ends with a colon and a space, so a name or number can be appended
            // straight after it without adding a separator.
            case LocalizationTag.REPORT_END_TITLE: return "End";

            case LocalizationTag.REPORT_OPEN_BUTTON: return "open final report";
            // The confirm questions are written in first person, like the other player-voice texts
            // in the tutorial and tooltip groups.
            case LocalizationTag.REPORT_CONFIRM_NEXT: return "Am I sure that I want to go to the next level?";

            // Report sheets
            case LocalizationTag.REPORT_SHEET_OVERALL: return "Overall performance";
            // The three sheet names and the column headers below label the parts of the final
            // report.
            case LocalizationTag.REPORT_SHEET_LSPS: return "LSPs";
            case LocalizationTag.REPORT_SHEET_CONTRACTS: return "Contracts";

            // Report columns
            case LocalizationTag.REPORT_COLUMN_TOTAL: return "Total";
            case LocalizationTag.REPORT_COLUMN_INDICATOR: return "Indicator";
            case LocalizationTag.REPORT_COLUMN_LSPS: return "LSP";
            case LocalizationTag.REPORT_COLUMN_CONTRACT_OPTION: return "Option";

            // Report indicator
            case LocalizationTag.REPORT_INDICATOR_ON_TIME: return "% on time";
            // These indicators pair with units in mapUnit: costs with COST or COST_PER_TEU,
            // emissions with EMISSIONS or EMISSIONS_PER_TEU, "% on time" with PERCENT, and desk
            // time with a seconds or WORKLOAD unit.
            case LocalizationTag.REPORT_INDICATOR_COSTS: return "Costs";
            case LocalizationTag.REPORT_INDICATOR_COSTS_PER_TEU: return "Costs / TEU";
            case LocalizationTag.REPORT_INDICATOR_EMISSIONS: return "CO2 emission";
            case LocalizationTag.REPORT_INDICATOR_EMISSIONS_PER_TEU: return "CO2 emission / TEU";
            case LocalizationTag.REPORT_INDICATOR_DESK_TIME: return "Desk time";

            // Report service inclusion
            case LocalizationTag.REPORT_SERVICE_LAST_MILE: return "Last mile";
            case LocalizationTag.REPORT_SERVICE_INSURANCE: return "Insurance 'money-back guarantee'";
            // Each service that can be triggered has a base text and a separate "activated" text,
            // so the report can show whether the service was included and whether it was used.
            case LocalizationTag.REPORT_SERVICE_INSURANCE_TRIGGERED: return "Insurance 'money-back guarantee' activated";
            case LocalizationTag.REPORT_SERVICE_TRUCKING: return "Trucking in case of hindrance";
            // "{cost}" comes back unreplaced. It is a third placeholder name, next to "{N}" and
            // mapUnit's "{value}", so the caller has to replace this exact token.
            case LocalizationTag.REPORT_SERVICE_TRUCKING_COST: return "Upon use of service: {cost}";
            case LocalizationTag.REPORT_SERVICE_TRUCKING_TRIGGERED: return "Trucking in case of hindrance activated";
            case LocalizationTag.REPORT_SERVICE_TRACK_TRACE: return "Track & Trace";

            // CEO labels
            case LocalizationTag.CEO_ABBREVIATION: return "CEO";
            // The abbreviation and the name currently give the same text, but they are separate
            // cases.
            case LocalizationTag.CEO_NAME: return "CEO";

            // Scenario picker 
            case LocalizationTag.SCENARIO_PICKER_BYPASS_FLOW_CONFIRM_MESSAGE: return "Am I sure I want to bypass the flow of the game? The flow is designed for an optimal Master Shipper experience.";
            // Each scenario-picker confirm has a message, an accept text and a cancel text under
            // their own tags, forming a three-part popup.
            case LocalizationTag.SCENARIO_PICKER_BYPASS_FLOW_CONFIRM_ACCEPT: return "yes, I am certain";
            case LocalizationTag.SCENARIO_PICKER_BYPASS_FLOW_CONFIRM_CANCEL: return "never mind";

            case LocalizationTag.SCENARIO_PICKER_PICK: return "Choose scenario";

            case LocalizationTag.SCENARIO_PICKER_BACK_TO_PICKER_CONFIRM_MESSAGE: return "Am I sure I want to exit this scenario and return to the main menu? All progress will be lost.";
            case LocalizationTag.SCENARIO_PICKER_BACK_TO_PICKER_CONFIRM_ACCEPT: return "Yes, exit scenario";
            case LocalizationTag.SCENARIO_PICKER_BACK_TO_PICKER_CONFIRM_CANCEL: return "Continue playing";
            case LocalizationTag.SCENARIO_PICKER_BACK_TO_PICKER: return "Exit scenario";
            // The no-access popup offers two ways out: one back to the main menu and one that only
            // closes.
            case LocalizationTag.SCENARIO_PICKER_NO_ACCESS_POPUP_MESSAGE: return "Woops, my Master Shipper licence is invalid.";
            case LocalizationTag.SCENARIO_PICKER_NO_ACCESS_POPUP_MAIN_MENU: return "Back to main menu";
            case LocalizationTag.SCENARIO_PICKER_NO_ACCESS_POPUP_CANCEL: return "Close";

            // Tooltips
            case LocalizationTag.TOOLTIP_EXTRA_WINDOW: return "A window to our warehouse. I always loved the smell of boxes! My cats as well.";
            // The TOOLTIP_EXTRA_* texts are flavour lines for decorative objects.
            case LocalizationTag.TOOLTIP_EXTRA_POWER_PLUG: return "The plug seems to be glued to the wall";
            case LocalizationTag.TOOLTIP_EXTRA_PLANT: return "If you watch closely, you can see the plant moving. I think it's alive!";
            case LocalizationTag.TOOLTIP_EXTRA_CRAYONS: return "Who left these chalks here? It's a digital smartboard";
            case LocalizationTag.TOOLTIP_EXTRA_BEAMER: return "That's a nice beamer. It's a bit of a waste of energy if you ask me";
            case LocalizationTag.TOOLTIP_EXTRA_FAMILY_FRAME: return "I miss them";

            case LocalizationTag.TOOLTIP_TIMING_TIME: return "This dial shows the time of day";
            // The timing tooltips explain how the day and week lights work; the texts describe the
            // display and hold no values.
            case LocalizationTag.TOOLTIP_TIMING_DAY: return "The light that is turned on shows what day it is";
            case LocalizationTag.TOOLTIP_TIMING_WEEK: return "The light that is turned on shows what week it is";
            case LocalizationTag.TOOLTIP_TIMING_QUARTER: return "The title of the current quarter according to my CEO";

            case LocalizationTag.TOOLTIP_DESK_ORDER_LETTER: return "An order has arrived. I should open it";
            // Each desk tooltip names what its object is used for, so a change in how an object
            // works may need this wording changed too.
            case LocalizationTag.TOOLTIP_DESK_CARDBOX: return "The cards of all available LSPs for this quarter are in this box";
            case LocalizationTag.TOOLTIP_DESK_LAPTOP: return "I can view the Track & Trace status of orders here";
            case LocalizationTag.TOOLTIP_DESK_PHONE: return "A new message has arrived whenever this company phone blinks";
            case LocalizationTag.TOOLTIP_DESK_NEWSPAPER: return "I should keep an eye on the news";
            case LocalizationTag.TOOLTIP_DESK_LAMP_SWITCH: return "Hmmm, the switch seems to be stuck";

            case LocalizationTag.TOOLTIP_KPI_COST: return "This is the accumulative cost for this quarter's transport";
            // The KPI tooltips call cost and CO2 accumulated per quarter. If the quarter reset or
            // the accumulation changes, this text goes out of date.
            case LocalizationTag.TOOLTIP_KPI_CO2: return "This is the accumulative amount of co2 emissions for this quarter's transport";
            case LocalizationTag.TOOLTIP_KPI_WORKLOAD: return "This is the amount of real-world time I spent managing orders. Hmmm";
            case LocalizationTag.TOOLTIP_KPI_RELIABILITY_LOW: return "This bar indicates how reliably I have managed to deliver our plugs on time";
            // The reliability tooltips are split by product priority: LOW mentions plugs, MEDIUM
            // washing machines and HIGH smartphones, matching PRODUCT_TYPE_2, _1 and _0.
            case LocalizationTag.TOOLTIP_KPI_RELIABILITY_MEDIUM: return "This bar indicates how reliably I have managed to deliver our washing machines on time";
            case LocalizationTag.TOOLTIP_KPI_RELIABILITY_HIGH: return "This bar indicates how reliably I have managed to deliver our smartphones on time";

            case LocalizationTag.TOOLTIP_ORDER_TEU: return "When this order is active, this amount of TEU should be shipped per week";
            case LocalizationTag.TOOLTIP_ORDER_PRODUCT: return "The product type I need to ship for this order";
            // The weekly-available tooltip gives an empty string, so that area has no tooltip
            // text; because it is not null, it does not show "#ERROR".
            case LocalizationTag.TOOLTIP_ORDER_WEEKLY_AVAILABLE: return string.Empty;
            case LocalizationTag.TOOLTIP_ORDER_WEEKLY_DEADLINE: return "At this day the shipment should be delivered";
            case LocalizationTag.TOOLTIP_ORDER_WEEKLY_ACTIVE: return "This area indicates when a shipment is available for pickup and its delivery deadline";
            // Active and inactive are two states of the same order-banner area, and each state has
            // its own text.
            case LocalizationTag.TOOLTIP_ORDER_WEEKLY_INACTIVE: return "A shipment delivery outside the ordered range would mean it is too late.";
            case LocalizationTag.TOOLTIP_ORDER_TERM_ACTIVE: return "This area indicates which weeks this order is active. I'm looking at an active week";
            case LocalizationTag.TOOLTIP_ORDER_TERM_INACTIVE: return "This area indicates which weeks this order is active. I'm looking at an inactive week";

            case LocalizationTag.TOOLTIP_CONTRACT_MODALITY: return "This LSP will use the indicated modality to ship my goods";
            case LocalizationTag.TOOLTIP_CONTRACT_ROUTE: return "Here, I can see what route is used by this LSP";
            case LocalizationTag.TOOLTIP_CONTRACT_DELIVERY_ACTIVE: return "The LSP plans to ship my goods during this period";
            // The inactive delivery area of a contract is also empty on purpose, matching
            // TOOLTIP_ORDER_WEEKLY_AVAILABLE.
            case LocalizationTag.TOOLTIP_CONTRACT_DELIVERY_INACTIVE: return string.Empty;
            case LocalizationTag.TOOLTIP_CONTRACT_TT_SERVICE: return "If Track & Trace is enabled, I will get detailed insights in the delivery of shipments";
            case LocalizationTag.TOOLTIP_CONTRACT_TRUCKING_HINDRANCE_SERVICE: return "If enabled, this LSP will use trucking in case of hindrances. Shipments will always be on time!";
            case LocalizationTag.TOOLTIP_CONTRACT_MONEY_BACK_SERVICE: return "If enabled, this LSP will refund the cost of a shipment when it was delayed";
            case LocalizationTag.TOOLTIP_CONTRACT_LOGO:
                // From here on some cases put the return on its own line; this makes no difference
                // to the result.
                return "This LSPs logo. Pretty!";
            case LocalizationTag.TOOLTIP_CONTRACT_NAME:
                return "This LSPs name. Nice.";
            case LocalizationTag.TOOLTIP_CONTRACT_CALL:
                return "Shall I call this LSP regarding this contract?";

            case LocalizationTag.TOOLTIP_ORDERBANNER_DELIVERY_STATUS_ONGOING: return "Shipment is en route";
            // The four delivery states of the order banner are ongoing, inactive, too late and on
            // time.
            case LocalizationTag.TOOLTIP_ORDERBANNER_DELIVERY_STATUS_INACTIVE: return "No shipment";
            case LocalizationTag.TOOLTIP_ORDERBANNER_DELIVERY_STATUS_TOO_LATE: return "Shipment has arrived too late";
            case LocalizationTag.TOOLTIP_ORDERBANNER_DELIVERY_STATUS_ON_TIME: return "Shipment was on time!";

            // Settings
            case LocalizationTag.TOOLTIP_SETTING_MUSIC:
                // The settings tooltips are yes/no questions, one for each toggle.
                return "Play music?";
            case LocalizationTag.TOOLTIP_SETTING_SFX:
                return "Play sound effects?";
            case LocalizationTag.TOOLTIP_SETTING_QUALITY:
                return "Use high quality video settings?";
            case LocalizationTag.TOOLTIP_BANNERTT_Fail:
                // "Fail" means the tracking status could not be found and has text, while "None"
                // below means there is nothing to show and gives an empty string.
                return "Failed to determine Track & Trace status";
            case LocalizationTag.TOOLTIP_BANNERTT_None:
                return string.Empty;
            case LocalizationTag.TOOLTIP_BANNERTT_EnRoute_noTT:
                // With and without Track & Trace, an en-route shipment gets different texts:
                // without it the location is given as unknown.
                return "Shipment is en route, location unknown";
            case LocalizationTag.TOOLTIP_BANNERTT_EnRoute_TT:
                return "Shipment is en route with Track & Trace";
            case LocalizationTag.TOOLTIP_BANNERTT_PickupPort:
                // The BANNERTT tag names list the stops a shipment has passed, in order. The text
                // describes the last step, based on what came before it.
                return "Shipment was picked up at Port";
            case LocalizationTag.TOOLTIP_BANNERTT_PickupPort_DeliverDesti:
                return "Shipment was directly delivered at Desti from Port";
            case LocalizationTag.TOOLTIP_BANNERTT_DeliverDesti:
                return "Shipment was delivered at Desti";
            case LocalizationTag.TOOLTIP_BANNERTT_PickupPort_DeliverNorth:
                // The North chain goes pickup at Port, delivery at North, pickup at North,
                // delivery at Desti. Each longer tag name adds one step to the one before it.
                return "Shipment arrived at North from Port";
            case LocalizationTag.TOOLTIP_BANNERTT_PickupPort_DeliverNorth_PickupNorth:
                return "Shipment was picked up from North shortly after delivery from Port";
            case LocalizationTag.TOOLTIP_BANNERTT_PickupPort_DeliverNorth_PickupNorth_DeliverDesti:
                return "Shipment was delivered at Desti from Port via North";
            case LocalizationTag.TOOLTIP_BANNERTT_DeliverNorth:
                return "Shipment was delivered at North";
            case LocalizationTag.TOOLTIP_BANNERTT_DeliverNorth_PickupNorth:
                return "Shipment was picked up from North shortly after delivery at North";
            case LocalizationTag.TOOLTIP_BANNERTT_DeliverNorth_PickupNorth_DeliverDesti:
                return "Shipment was delivered at Desti shortly after stop at North";
            case LocalizationTag.TOOLTIP_BANNERTT_PickupNorth:
                return "Shipment was picked up from North";
            case LocalizationTag.TOOLTIP_BANNERTT_PickupNorth_DeliverDesti:
                return "Shipment was delivered at Desti shortly after pickup from North";
            case LocalizationTag.TOOLTIP_BANNERTT_PickupPort_DeliverSouth:
                // The South tags mirror the North tags case by case; only the node name in the
                // text differs.
                return "Shipment was delivered at South from Port";
            case LocalizationTag.TOOLTIP_BANNERTT_PickupPort_DeliverSouth_PickupSouth:
                return "Shipment was picked up from South shortly after delivery from Port";
            case LocalizationTag.TOOLTIP_BANNERTT_PickupPort_DeliverSouth_PickupSouth_DeliverDesti:
                return "Shipment was delivered at Desti from Port via South";
            case LocalizationTag.TOOLTIP_BANNERTT_DeliverSouth:
                return "Shipment was delivered at South";
            case LocalizationTag.TOOLTIP_BANNERTT_DeliverSouth_PickupSouth:
                return "Shipment was picked up from South shortly after delivery at South";
            case LocalizationTag.TOOLTIP_BANNERTT_DeliverSouth_PickupSouth_DeliverDesti:
                return "Shipment was delivered at Desti shortly after stop at South";
            case LocalizationTag.TOOLTIP_BANNERTT_PickupSouth:
                return "Shipment was picked up from South";
            case LocalizationTag.TOOLTIP_BANNERTT_PickupSouth_DeliverDesti:
                return "Shipment was delivered at Desti shortly after pickup from South";

            // Tutorial speech
            case LocalizationTag.TUTORIAL_1INTRO_1: return "I just got hired as a shipper. My dream job!";
            // The TUTORIAL_ tags have a number for the tutorial step and a suffix for the line
            // within that step. Lines of one step sit next to each other, so a step's lines may be
            // walked by offset from its _1 tag.
            case LocalizationTag.TUTORIAL_1INTRO_2: return "However, my love will kill me if I lose this job.";
            case LocalizationTag.TUTORIAL_1INTRO_3: return "The kids would be so disappointed.";
            case LocalizationTag.TUTORIAL_1INTRO_4: return "The worst part is... I completely forgot my shipping training.";
            case LocalizationTag.TUTORIAL_1INTRO_5: return "OK! I should get it together and do a recap!";
            // Port, north, south, desti
            case LocalizationTag.TUTORIAL_2LAPTOP_1: return "My boss wants me to manage all shipping from our warehouse in Port to our Desti branch.";
            case LocalizationTag.TUTORIAL_2LAPTOP_2: return "Containers, or TEU, can be shipped to Desti directly, but also via North and South.";
            // Shipping procedure
            case LocalizationTag.TUTORIAL_3CARDBOX_1: return "By hiring the correct Logistic Service Providers (LSP) I can get the job done!";
            // The count of two LSPs is fixed text and is not taken from any data.
            case LocalizationTag.TUTORIAL_3CARDBOX_2: return "Currently, I have 2 available. Let's have a look at what each has to offer...";
            // KPI
            case LocalizationTag.TUTORIAL_4KPI_1: return "It is up to me to decide which LSP is the correct one to hire. ";
            case LocalizationTag.TUTORIAL_4KPI_2: return "My choices affect several key performance indicators (KPI).";
            case LocalizationTag.TUTORIAL_4KPI_3: return "Perhaps I want to lower the shipping cost or CO2. ";
            case LocalizationTag.TUTORIAL_4KPI_4: return "Opening any tool will start the workload counter, which I may want to minimize.";
            case LocalizationTag.TUTORIAL_4KPI_5: return "These reliability bars show if shipments for each type arrive well on time.";
            case LocalizationTag.TUTORIAL_4KPI_6: return "Should I care as much for each product? Or should I prioritize?";
            case LocalizationTag.TUTORIAL_4KPI_7: return "I should define what KPIs I find important.";
            // Incidents
            case LocalizationTag.TUTORIAL_5NEWSPAPER_1: return "I need to be on the lookout for incidents on route, and respond accordingly.";
            case LocalizationTag.TUTORIAL_5NEWSPAPER_2: return "By reading the newspaper I can get incident reports reliably.";
            case LocalizationTag.TUTORIAL_5NEWSPAPER_3: return "Apparently, there is one this week. I think I should read it.";
            case LocalizationTag.TUTORIAL_6NEWSPAPER_1: return "I've made a fold in the newspaper to indicate that I've read this week's news.";
            case LocalizationTag.TUTORIAL_6PHONE_1: return "Luckily, some LSPs will message me to indicate any problems with their delivery.";
            case LocalizationTag.TUTORIAL_6PHONE_2: return "However, some won't. In which case, I may want to contact them for status updates.";
            // Introduce order
            case LocalizationTag.TUTORIAL_6LETTER_1: return "Orders for new shipments arrive here by mail. ";
            case LocalizationTag.TUTORIAL_6LETTER_2: return "I should open the letter.";
            // Order banner
            case LocalizationTag.TUTORIAL_7ORDERBANNER_1: return "I placed the new order on the wall.";
            // The amounts here (5 TEU, Tuesday to Friday) and in the next two lines (weeks 1 to 4)
            // are written into the text, so they do not follow the real tutorial order.
            case LocalizationTag.TUTORIAL_7ORDERBANNER_2: return "It shows that every week 5 TEU smartphones should be shipped.";
            case LocalizationTag.TUTORIAL_7ORDERBANNER_3: return "They are available for pickup at Port from tuesday and expected to be delivered by friday.";
            case LocalizationTag.TUTORIAL_7ORDERBANNER_4: return "The order is active from week 1 to 4.";
            // Time tutorial
            case LocalizationTag.TUTORIAL_7TIME_1: return "Currently it is monday.";
            case LocalizationTag.TUTORIAL_7TIME_2: return "And it's not yet week 1.";
            case LocalizationTag.TUTORIAL_7TIME_3: return "During a startup week, I have a few days to inspect the available LSPs,";
            case LocalizationTag.TUTORIAL_7TIME_4: return "and to sign contracts for the arrived orders.";
            // Encourage sign
            case LocalizationTag.TUTORIAL_7SIGN_1: return "I should sign a contract now.";
            case LocalizationTag.TUTORIAL_8SIGN_1: return "The first LSP seems good to me!";
            // SIGN_WRONG is the answer shown in place of TUTORIAL_8SIGN_1 when the other LSP is
            // chosen.
            case LocalizationTag.TUTORIAL_8SIGN_WRONG: return "No, I think the other LSP is what I want right now.";
            // Contract banner
            case LocalizationTag.TUTORIAL_9CONTRACTBANNER_1: return "I placed the new contract on the wall.";
            case LocalizationTag.TUTORIAL_9CONTRACTBANNER_2: return "The chosen LSP for this contract is shown here.";
            case LocalizationTag.TUTORIAL_9CONTRACTBANNER_3: return "Here the cost and enabled services are indicated.";
            case LocalizationTag.TUTORIAL_9CONTRACTBANNER_4: return "This area shows the scheduled days of pickup and delivery by this LSP.";
            case LocalizationTag.TUTORIAL_9CONTRACTBANNER_5: return "I can call an LSP to change, pause, or stop a contract without cost.";
            case LocalizationTag.TUTORIAL_9CONTRACTBANNER_6: return "I can also request a status update about the latest shipment of this contract.";
            // This tutorial line names a fixed route, Port to North by truck. The lines after it
            // rely on that route not reaching Desti.
            case LocalizationTag.TUTORIAL_9CONTRACTBANNER_7: return "This LSP drives trucks from Port to North.";
            // Wait... no Desti
            case LocalizationTag.TUTORIAL_9CONTRACTBANNER_8: return "Oops! Wait...";
            case LocalizationTag.TUTORIAL_9CONTRACTBANNER_9: return "It does not ship to Desti.";
            case LocalizationTag.TUTORIAL_9CONTRACTBANNER_10: return "I need another LSP that ships from North to Desti!";
            // Last mile first example
            case LocalizationTag.TUTORIAL_10LASTMILE_1: return "Now I can wait for the first delivery.";
            // Too late
            case LocalizationTag.TUTORIAL_11LATE_1: return "Hey, the dull light at week 1 indicates the products arrived too late.";
            case LocalizationTag.TUTORIAL_11LATE_2: return "The indicators of the last delivery are still shown.";
            // The "one day late" in this line is fixed text.
            case LocalizationTag.TUTORIAL_11LATE_3: return "Apparently, the products arrived a day after the deadline.";
            case LocalizationTag.TUTORIAL_11LATE_4: return "I should call the LSP for a status update.";
            // Get status report
            case LocalizationTag.TUTORIAL_12STATUSREQUEST_1: return "The LSP sent us a message with a status update!";
            // Practise alone
            case LocalizationTag.TUTORIAL_13CONTINUEPRACTISE_1: return "Great, I think I went through everything!";
            case LocalizationTag.TUTORIAL_13CONTINUEPRACTISE_2: return "I will practice a bit more, and then truly start my new job.";
            case LocalizationTag.TUTORIAL_13CONTINUEPRACTISE_3: return "Not just for me...";
            // Title reveal
            case LocalizationTag.TUTORIAL_14MASTERSHIPPER_1: return "I will become... ";
            case LocalizationTag.TUTORIAL_14MASTERSHIPPER_2: return "...the Master Shipper!";

            // Various misc
            case LocalizationTag.STATUSUPDATE_REPEAT_MESSAGE: return "\nThis is a repeat message. ";

            // Licence
            case LocalizationTag.LICENCE_TITLE: return "Licence card";
            // The licence group covers the card titles, buttons, status messages and form labels.
            case LocalizationTag.LICENCE_TITLE_APPLICATION: return "Licensing request form";
            case LocalizationTag.LICENCE_BUTTON_ACTIVATE: return "Activate";
            case LocalizationTag.LICENCE_BUTTON_REACTIVATE: return "Reactivate";
            case LocalizationTag.LICENCE_BUTTON_CONNECT: return "Reconnect";
            case LocalizationTag.LICENCE_BUTTON_DEACTIVATE: return "Deactivate";
            case LocalizationTag.LICENCE_BUTTON_PLAY: return "Continue";
            case LocalizationTag.LICENCE_MESSAGE_CONNECTING: return "I'm checking the licence online...";
            case LocalizationTag.LICENCE_MESSAGE_ACTIVATED: return "Great! I'm online, and my licence is validated!";
            case LocalizationTag.LICENCE_MESSAGE_DEACTIVATED: return "I have now deactivated the licence on this device.";
            case LocalizationTag.LICENCE_MESSAGE_CANT_CONNECT: return "Hmmm, I can't connect to the licence server.";
            case LocalizationTag.LICENCE_MESSAGE_INVALID_KEY: return "My licence key seems to be invalid.";
            case LocalizationTag.LICENCE_MESSAGE_EXPIRED: return "Uh oh. My licence key is expired.";
            case LocalizationTag.LICENCE_MESSAGE_TOO_MANY_ACTIVATIONS: return "Whoops. This licence has too many activations. I should probably deactivate another device.";
            case LocalizationTag.LICENCE_MESSAGE_CONNECTION_REQUIRED: return "I couldn't connect to the licence server. However, it is required because my remaining offline play time is empty.";
            // Each LICENCE_MESSAGE_* tag stands for one result of a licence check. The texts are
            // only shown; no logic here depends on them.
            case LocalizationTag.LICENCE_MESSAGE_DIFFERENT_DEVICE: return "Hmm. Seems like I have to reactivate this device, because it's hardware has changed.";
            case LocalizationTag.LICENCE_MESSAGE_TAMPERED_LICENCE: return "Hey. I think a powerful wizard has tried to alter my licence card. Harry is that you?";
            case LocalizationTag.LICENCE_MESSAGE_INVALID_TIME: return "Wow, so time travel IS possible!? I knew it.";
            case LocalizationTag.LICENCE_OFFLINE_TIME_REMAINING: return "Offline play time remaining";
            // LICENCE_LABEL_DEVICE_NAME and LICENCE_DEVICE_NAME give the same text under different
            // tags.
            case LocalizationTag.LICENCE_LABEL_DEVICE_NAME: return "Device name";
            case LocalizationTag.LICENCE_LABEL_KEY: return "Licence key";
            case LocalizationTag.LICENCE_PLACEHOLDER_DEVICE_NAME: return "Enter name...";
            case LocalizationTag.LICENCE_PLACEHOLDER_KEY: return "Enter key...";
            case LocalizationTag.LICENCE_LICENSED_TO: return "Licensed to";
            case LocalizationTag.LICENCE_DEVICE_NAME: return "Device name";
            case LocalizationTag.LICENCE_VALID_UNTIL: return "Valid until";
            case LocalizationTag.LICENCE_STATUS: return "Licence status";
            // There are three wordings for the remaining offline play time: a long amount, no
            // limit, and none.
            case LocalizationTag.LICENCE_OFFLINE_LONG: return "More than enough";
            case LocalizationTag.LICENCE_OFFLINE_INFINITE: return "Forever";
            case LocalizationTag.LICENCE_OFFLINE_NONE: return "Not available";
        }
        // Any tag without a case ends here, including a value reached by offset that lies outside
        // the defined tags. The null tells the callers to return "#ERROR" rather than an empty
        // string.
        return null;
    }

    /// <summary>
    /// Converts a count of seconds to "minutes:seconds". The minutes are not folded into hours, so
    /// 3600 becomes "60:00".
    /// </summary>
    public static string ToMinutesSeconds(int valueSeconds) {
        // Integer division and remainder split the total. For example, 125 seconds gives 125 / 60
        // = 2 minutes and 125 % 60 = 5 seconds.
        int minutes = valueSeconds / 60;
        int seconds = valueSeconds % 60;

        // The "00" format pads the seconds to two digits, so 125 becomes "2:05" and not "2:5". The
        // minutes are not padded.
        return string.Format("{0}:{1:00}", minutes, seconds);
    }

    /// <summary>
    /// From unit to trans.
    /// </summary>
    private static string mapUnit(LocalizationUnit unit) {
        // mapUnit returns a template for each unit. The "{value}" token marks where the GetValue
        // overloads put the formatted number.
        switch (unit) {
            // NONE gives the bare number with no unit text.
            case LocalizationUnit.NONE:         return "{value}";
            case LocalizationUnit.TEU:          return "{value} TEU";
            case LocalizationUnit.EMISSIONS:    return "{value} kg";
            // The currency symbol comes before the number, so COST with 1200 becomes "€ 1200".
            case LocalizationUnit.COST:         return "€ {value}";
            case LocalizationUnit.COST_PER_TEU: return "€ {value}/TEU";
            case LocalizationUnit.EMISSIONS_PER_TEU:    return "{value} kg/TEU";
            case LocalizationUnit.TIME_SECONDS:         return "{value} sec";
            case LocalizationUnit.WEEK:                 return "Week {value}";
            case LocalizationUnit.WEEK_SHORT:           return "w{value}";
            case LocalizationUnit.PERCENT:              return "{value}%";
            // WORKLOAD uses the same "sec" template as TIME_SECONDS, yet it is a separate case, so
            // either can be changed alone.
            case LocalizationUnit.WORKLOAD:             return "{value} sec";
            case LocalizationUnit.QUARTER:              return "Q{value}";
            // MINUTES wraps the value as it is given; it does not convert from seconds the way
            // ToMinutesSeconds does.
            case LocalizationUnit.MINUTES:              return "{value} minutes";
        }
        // A unit with no case gives an empty template, and Replace on an empty string stays empty,
        // so GetValue returns "" for such a unit rather than "#ERROR".
        return string.Empty;
    }

    /// <summary>
    /// This int overload fills the unit template with value.ToString(). For example, WEEK_SHORT
    /// with 3 gives "w3" and QUARTER with 2 gives "Q2".
    /// </summary>
    public static string GetValue(LocalizationUnit unit, int value) {
        string rawString = mapUnit(unit);
        // This null check only triggers if mapUnit returns null; its fallback for unknown units is
        // string.Empty, which passes this check.
        if (rawString == null) return "#ERROR";

        // When the singleton exists and localizationCheck is set, every formatted value becomes
        // "@", so on screen you can tell text that went through this class from text that did not.
        // If Get() returns null, the check is skipped and the real text comes back.
        if (Localization.Get() != null && Localization.Get().localizationCheck)
            return "@";

        // Replace swaps every "{value}" in the template, so a template holding the token twice
        // would get the number twice.
        return rawString.Replace("{value}", value.ToString());
    }

    /// <summary>
    /// The float overload turns the number into text with toNumberString and the given number of
    /// decimals (default 2) before putting it into the template. The rest works as in the int
    /// overload.
    /// </summary>
    public static string GetValue(LocalizationUnit unit, float value, int decimals = 2) {
        string rawString = mapUnit(unit);
        if (rawString == null) return "#ERROR";

        if (Localization.Get() != null && Localization.Get().localizationCheck)
            return "@";

        // The value is turned into text before replacement. The decimals argument has effect only
        // through toNumberString.
        return rawString.Replace("{value}", value.toNumberString(decimals));
    }

    /// <summary>
    /// The string overload inserts the given text as it is, with no number formatting, for values
    /// the caller has already formatted, such as the output of ToMinutesSeconds.
    /// </summary>
    public static string GetValue(LocalizationUnit unit, string value) {
        string rawString = mapUnit(unit);
        if (rawString == null) return "#ERROR";

        if (Localization.Get() != null && Localization.Get().localizationCheck)
            return "@";

        // When value is null, string.Replace removes the token, so "Week {value}" would become
        // "Week ".
        return rawString.Replace("{value}", value);
    }

    /// <summary>
    /// Returns needed text by from list of tags.
    /// </summary>
    public static string GetText(LocalizationTag tag) {
        // GetText is the lookup for a single tag. It tries three checks in order: a missing
        // mapping, then the check mode, then the real text.
        string rawString = MapTag(tag);

        // Unknown tags give "#ERROR" even with localizationCheck on, because this test runs first,
        // so missing mappings stay visible in check mode.
        if (rawString == null) return "#ERROR";

        // Empty strings from MapTag also become "@" in check mode, so texts that are normally
        // blank show up while checking.
        if (Localization.Get() != null && Localization.Get().localizationCheck)
            return "@";

        // Placeholders such as "{N}" and "{cost}" come back as they are; they are not replaced
        // here.
        return rawString;
    }

    /// <summary>
    /// GetTextOffsetted picks a tag that lies a number of positions after a base tag, which turns
    /// an index into text for groups like DAY_0..6, DELIVER_DAYS_0..5, NODE_0..3 and MODALITY_0..2.
    /// </summary>
    public static string GetTextOffsetted(LocalizationTag tag, int offset) {
        // Adding an int to an enum shifts its underlying value. For example, DAY_0 plus 6 gives
        // the value of DAY_6, "Sunday", only while the enum keeps that group consecutive and in
        // order. A negative offset moves backward the same way.
        tag += offset;

        string rawString = MapTag(tag);

        // An offset that lands on a value with no case, whether past the end of the enum or in a
        // gap, reaches MapTag's null and returns "#ERROR".
        if (rawString == null) return "#ERROR";

        if (Localization.Get() != null && Localization.Get().localizationCheck)
            return "@";

        // After the shift, this method works the same as GetText, including the "@" check mode.
        return rawString;
    }

    //==========================================================================

    public bool localizationCheck;

    /// <summary>
    /// Will be called by singleton after being destroyed.
    /// </summary>
    protected override void OnDestroying() { }

    /// <summary>
    /// Will be called by singleton after being enabled.
    /// </summary>
    protected override void OnEnabling() { }

    /// <summary>
    /// Will be called by singleton after being initialized.
    /// </summary>
    protected override void OnInitialize() { }
}
