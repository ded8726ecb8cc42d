/*
 * Builds and shows the end-of-round report. When GameEvents raises onRoundEnded,
 * ConstructScoreSheets fills three Sheets from RoundStats and GameState, each paired with a
 * TabButton, and Open brings the screen up. Opening shows an end announcement first. OpenReport
 * swaps it for the sheets, and tab clicks come back through ShowSheet. isOpened and reportOpened
 * make repeat calls do nothing, and the canvas groups take input only between Open and
 * closeSequence, which hides everything, waits, then asks StartEndUI for the next scenario or the
 * main menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScoreUI : SingletonBehaviour<ScoreUI>
{
	/// <summary>
	/// Set by Open and cleared at the start of closeSequence; the cheat key in Update tests it to
	/// choose between opening and closing.
	/// </summary>
	[ReadOnly] public bool isOpened;
	[Header("State")]
	public List<Sheet> allSheets = new List<Sheet>();
	public List<TabButton> allTabButtons = new List<TabButton>();

	[Header("Settings")]
	public float nextScenarioOnCloseDelay = 2.0f;
	/// <summary>
	/// While true, the next Open selects sheet 0; Open then clears it, so later openings keep the
	/// last shown tab until Clear sets it again.
	/// </summary>
	[ReadOnly] public bool firstTime = true;

	[Header("References")]
	public CanvasGroup[] canvasGroups;
	public GameObject laptopOnDesk;
	public Transform tabsContainer;
	public Transform sheetsContainer;
	public Text titleField;
	public Transform endAnnounceScreen;
	public Transform scoreScreen;
	public Text openEndReportButtonLabel;
	public Text endTitle;
	public Text scenarioTitle;
	public BalloonButton nextButton;

	[Header("Prefabs")]
	public Sheet sheetPrefab;
	public TabButton tabButtonPrefab;

	/// <summary>
	/// True once OpenReport has swapped the announcement for the sheets; Open resets it so each
	/// opening starts at the announcement.
	/// </summary>
	bool reportOpened;

	protected override void OnDestroying()
	{

	}

	protected override void OnEnabling()
	{

	}

	/// <summary>
	/// Starts the screen active but empty: old sheets and tabs go back to the pool, the view's
	/// transition is reset with PopStart, and input stays blocked until Open runs.
	/// </summary>
	protected override void OnInitialize()
	{
		gameObject.SetActive(true);
		Clear();
		Transition.PopStart(this);
		// This subscription is what builds and opens the report at the end of each round.
		SingletonBehaviour<GameEvents>.Get().onRoundEnded += OnRoundEnded;

		foreach (var canvasGroup in canvasGroups)
		{
			canvasGroup.interactable = false;
			canvasGroup.blocksRaycasts = false;
		}
	}

	void Start()
    {
        Transition.PopStart(this);
    }

	void Update()
	{
		// Cheat shortcut, holding Left Alt and releasing S: it toggles the report without a
		// finished round, so Open shows whatever sheets were last built.
		if (CheatManager.cheatsEnabled && 
		    Input.GetKey(KeyCode.LeftAlt) &&
		    Input.GetKeyUp(KeyCode.S))
		{
			if (isOpened)
			{
				CloseAndNextScenario();
			}
			else
			{
				Open();
			}
		}
	}

	void OnRoundEnded(Scenario scenario, GameState state, RoundStats roundStats)
	{
		// Sheets are built before Open so that ShowSheet(0), called inside Open on the first
		// opening, finds sheet 0 and its tab.
		ConstructScoreSheets(scenario, state, roundStats);
		Open();
		SingletonBehaviour<LicenceManager>.Get().CheckLicenceWithServer();
		SingletonBehaviour<TutorialManager>.Get().HandleTutorialStep(TutorialStep.Step14_BecomeMasterShipper);
	}

	void ConstructScoreSheets(Scenario scenario, GameState state, RoundStats roundStats)
	{
		// The first column, added by Sheet.Setup, holds row titles. Then come one column per
		// product type, a general column, a divider and a total, six regular columns in all, so
		// each row below adds a title and exactly five cells.
		Sheet tabOverall = AddSheet(LocalizationTag.REPORT_SHEET_OVERALL);

		tabOverall.AddColumn().Setup(LocalizationTag.PRODUCT_TYPE_0_NAME);
		tabOverall.AddColumn().Setup(LocalizationTag.PRODUCT_TYPE_1_NAME);
		tabOverall.AddColumn().Setup(LocalizationTag.PRODUCT_TYPE_2_NAME);
		tabOverall.AddColumn().Setup(LocalizationTag.PRODUCT_TYPE_GENERAL);

		// The divider goes only into allColumns, so it takes no cells and the cell order skips it.
		tabOverall.AddColumnDivider();
		tabOverall.AddColumn().Setup(LocalizationTag.REPORT_COLUMN_TOTAL);
		
		// Cells fill columns left to right in the order added, so the first value lands under
		// PRODUCT_TYPE_0_NAME; this is why HighPriority, MediumPriority and LowPriority follow the
		// column order.
		tabOverall.AddRow().Setup(LocalizationTag.REPORT_INDICATOR_ON_TIME);
		// A fraction is scaled to a whole percent: 0.876 becomes 87.6 and rounds to 88.
		tabOverall.AddNumberCell().Setup(LocalizationUnit.PERCENT, Mathf.RoundToInt(roundStats.productStats[ProductType.HighPriority].percentageShipmentsOnTime * 100.0f));
		tabOverall.AddNumberCell().Setup(LocalizationUnit.PERCENT, Mathf.RoundToInt(roundStats.productStats[ProductType.MediumPriority].percentageShipmentsOnTime * 100.0f));
		tabOverall.AddNumberCell().Setup(LocalizationUnit.PERCENT, Mathf.RoundToInt(roundStats.productStats[ProductType.LowPriority].percentageShipmentsOnTime * 100.0f));
		// The general column has no figure in this row, so a right-aligned dash holds its place;
		// leaving it out would shift every later cell one column to the left.
		tabOverall.AddTextCell().Setup("-", TextAnchor.MiddleRight);
		tabOverall.AddNumberCell().Setup(LocalizationUnit.PERCENT, Mathf.RoundToInt(roundStats.totalStats.percentageShipmentsOnTime * 100.0f));
		
		tabOverall.AddRow().Setup(LocalizationTag.REPORT_INDICATOR_COSTS);
		tabOverall.AddNumberCell().Setup(LocalizationUnit.COST, roundStats.productStats[ProductType.HighPriority].costs);
		tabOverall.AddNumberCell().Setup(LocalizationUnit.COST, roundStats.productStats[ProductType.MediumPriority].costs);
		tabOverall.AddNumberCell().Setup(LocalizationUnit.COST, roundStats.productStats[ProductType.LowPriority].costs);
		tabOverall.AddTextCell().Setup("-", TextAnchor.MiddleRight);
		tabOverall.AddNumberCell().Setup(LocalizationUnit.COST, roundStats.totalStats.costs);

		tabOverall.AddRow().Setup(LocalizationTag.REPORT_INDICATOR_COSTS_PER_TEU);
		// Per-TEU figures are rounded to whole numbers before formatting, while the plain costs
		// above are passed as they are.
		tabOverall.AddNumberCell().Setup(LocalizationUnit.COST, Mathf.RoundToInt(roundStats.productStats[ProductType.HighPriority].costsPerTEU));
		tabOverall.AddNumberCell().Setup(LocalizationUnit.COST, Mathf.RoundToInt(roundStats.productStats[ProductType.MediumPriority].costsPerTEU));
		tabOverall.AddNumberCell().Setup(LocalizationUnit.COST, Mathf.RoundToInt(roundStats.productStats[ProductType.LowPriority].costsPerTEU));
		tabOverall.AddTextCell().Setup("-", TextAnchor.MiddleRight);
		tabOverall.AddNumberCell().Setup(LocalizationUnit.COST, Mathf.RoundToInt(roundStats.totalStats.costsPerTEU));

		tabOverall.AddRow().Setup(LocalizationTag.REPORT_INDICATOR_EMISSIONS);
		tabOverall.AddNumberCell().Setup(LocalizationUnit.EMISSIONS, roundStats.productStats[ProductType.HighPriority].emissions);
		tabOverall.AddNumberCell().Setup(LocalizationUnit.EMISSIONS, roundStats.productStats[ProductType.MediumPriority].emissions);
		tabOverall.AddNumberCell().Setup(LocalizationUnit.EMISSIONS, roundStats.productStats[ProductType.LowPriority].emissions);
		tabOverall.AddTextCell().Setup("-", TextAnchor.MiddleRight);
		tabOverall.AddNumberCell().Setup(LocalizationUnit.EMISSIONS, roundStats.totalStats.emissions);

		tabOverall.AddRow().Setup(LocalizationTag.REPORT_INDICATOR_EMISSIONS_PER_TEU);
		tabOverall.AddNumberCell().Setup(LocalizationUnit.EMISSIONS, Mathf.RoundToInt(roundStats.productStats[ProductType.HighPriority].emissionsPerTEU));
		tabOverall.AddNumberCell().Setup(LocalizationUnit.EMISSIONS, Mathf.RoundToInt(roundStats.productStats[ProductType.MediumPriority].emissionsPerTEU));
		tabOverall.AddNumberCell().Setup(LocalizationUnit.EMISSIONS, Mathf.RoundToInt(roundStats.productStats[ProductType.LowPriority].emissionsPerTEU));
		tabOverall.AddTextCell().Setup("-", TextAnchor.MiddleRight);
		tabOverall.AddNumberCell().Setup(LocalizationUnit.EMISSIONS, Mathf.RoundToInt(roundStats.totalStats.emissionsPerTEU));

		// Desk time is shown as text from Localization.ToMinutesSeconds of the rounded value, so
		// this row uses TextCell instead of NumberCell.
		tabOverall.AddRow().Setup(LocalizationTag.REPORT_INDICATOR_DESK_TIME);
		tabOverall.AddTextCell().Setup(Localization.ToMinutesSeconds(Mathf.RoundToInt(roundStats.productStats[ProductType.HighPriority].deskTime)), TextAnchor.MiddleRight);
		tabOverall.AddTextCell().Setup(Localization.ToMinutesSeconds(Mathf.RoundToInt(roundStats.productStats[ProductType.MediumPriority].deskTime)), TextAnchor.MiddleRight);
		tabOverall.AddTextCell().Setup(Localization.ToMinutesSeconds(Mathf.RoundToInt(roundStats.productStats[ProductType.LowPriority].deskTime)), TextAnchor.MiddleRight);
		// Only this row fills the general column, using the round's generalWorkload.
		tabOverall.AddTextCell().Setup(Localization.ToMinutesSeconds(Mathf.RoundToInt(roundStats.generalWorkload)), TextAnchor.MiddleRight);
		tabOverall.AddTextCell().Setup(Localization.ToMinutesSeconds(Mathf.RoundToInt(roundStats.totalStats.deskTime)), TextAnchor.MiddleRight);

		// Finish pads the sheet with empty columns and rows; it must come after the last real row
		// because it uses the row count.
		tabOverall.Finish();

		// A title column, three product columns, a divider and a total make five regular columns,
		// so each provider row adds a title and four counts.
		Sheet tabLSPs = AddSheet(LocalizationTag.REPORT_SHEET_LSPS);

		tabLSPs.AddColumn().Setup(LocalizationTag.PRODUCT_TYPE_0_NAME);
		tabLSPs.AddColumn().Setup(LocalizationTag.PRODUCT_TYPE_1_NAME);
		tabLSPs.AddColumn().Setup(LocalizationTag.PRODUCT_TYPE_2_NAME);

		tabLSPs.AddColumnDivider();
		tabLSPs.AddColumn().Setup(LocalizationTag.REPORT_COLUMN_TOTAL);

		// One row per provider, in the order GetProviders returns them; with no providers the
		// sheet holds only its column titles and padding.
		List<Provider> allProviders = new List<Provider>(state.GetProviders());
		foreach (var provider in allProviders)
		{
			tabLSPs.AddRow().Setup(provider.name);
			// The last argument hides zeros, so a provider that was not used for a product shows a
			// blank cell instead of 0.
			tabLSPs.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.HighPriority].GetProviderUsedCount(provider), true);
			tabLSPs.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.MediumPriority].GetProviderUsedCount(provider), true);
			tabLSPs.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.LowPriority].GetProviderUsedCount(provider), true);
			tabLSPs.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.totalStats.GetProviderUsedCount(provider), true);
		}

		tabLSPs.Finish();

		// Same five-column layout, with one row per service counting how often it was chosen or
		// triggered, zeros left blank.
		Sheet tabContracts = AddSheet(LocalizationTag.REPORT_SHEET_CONTRACTS);

		tabContracts.AddColumn().Setup(LocalizationTag.PRODUCT_TYPE_0_NAME);
		tabContracts.AddColumn().Setup(LocalizationTag.PRODUCT_TYPE_1_NAME);
		tabContracts.AddColumn().Setup(LocalizationTag.PRODUCT_TYPE_2_NAME);

		tabContracts.AddColumnDivider();
		tabContracts.AddColumn().Setup(LocalizationTag.REPORT_COLUMN_TOTAL);

		tabContracts.AddRow().Setup(LocalizationTag.REPORT_SERVICE_LAST_MILE);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.HighPriority].lastMileChosen, true);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.MediumPriority].lastMileChosen, true);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.LowPriority].lastMileChosen, true);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.totalStats.lastMileChosen, true);

		tabContracts.AddRow().Setup(LocalizationTag.REPORT_SERVICE_INSURANCE);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.HighPriority].insuranceChosen, true);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.MediumPriority].insuranceChosen, true);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.LowPriority].insuranceChosen, true);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.totalStats.insuranceChosen, true);

		tabContracts.AddRow().Setup(LocalizationTag.REPORT_SERVICE_INSURANCE_TRIGGERED);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.HighPriority].insuranceTriggered, true);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.MediumPriority].insuranceTriggered, true);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.LowPriority].insuranceTriggered, true);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.totalStats.insuranceTriggered, true);

		tabContracts.AddRow().Setup(LocalizationTag.REPORT_SERVICE_TRUCKING);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.HighPriority].truckingChosen, true);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.MediumPriority].truckingChosen, true);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.LowPriority].truckingChosen, true);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.totalStats.truckingChosen, true);

		tabContracts.AddRow().Setup(LocalizationTag.REPORT_SERVICE_TRUCKING_TRIGGERED);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.HighPriority].truckingTriggered, true);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.MediumPriority].truckingTriggered, true);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.LowPriority].truckingTriggered, true);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.totalStats.truckingTriggered, true);

		tabContracts.AddRow().Setup(LocalizationTag.REPORT_SERVICE_TRACK_TRACE);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.HighPriority].trackTraceChosen, true);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.MediumPriority].trackTraceChosen, true);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.productStats[ProductType.LowPriority].trackTraceChosen, true);
		tabContracts.AddNumberCell().Setup(LocalizationUnit.NONE, roundStats.totalStats.trackTraceChosen, true);

		tabContracts.Finish();
	}

	public void NextLevelRequest()
	{
		// Without a granted licence no popup appears and the report stays open; with one, leaving
		// waits until the player accepts the confirmation.
		if (LicenceManager.IsAccessGranted())
		{
			// Ask for confirmation before continuing.
			PopupUI popup = SingletonBehaviour<PopupUI>.Get();
			popup.ShowConfirm(LocalizationTag.REPORT_CONFIRM_NEXT);
			// The listener runs only on accept; declining leaves the report open and isOpened
			// unchanged.
			popup.SetOnAcceptListener(() => NextLevel());
		}
		else
		{
			LicenceManager.ShowAccessDeniedMessage();
		}
	}

	public void NextLevel()
	{
		CloseAndNextScenario();
	}

	/// <summary>
	/// Returns every sheet's cells and columns, then the sheets and tab buttons, to the pool;
	/// firstTime is set so the next Open selects sheet 0 again.
	/// </summary>
	public void Clear()
	{
		foreach (Sheet sheet in allSheets)
			sheet.Clear();

		allSheets.Clear();
		allTabButtons.Clear();
		Pool.putChildren(tabsContainer);
		Pool.putChildren(sheetsContainer);
		firstTime = true;
	}

	public void CloseAndNextScenario()
	{
		// Runs as a coroutine so the wait inside closeSequence does not block the frame.
		StartCoroutine(closeSequence());
	}

	/// <summary>
	/// Waits nextScenarioOnCloseDelay after hiding, so the hide transitions play before the fade
	/// out. The isOpened guard stops a second call from loading a scenario twice.
	/// </summary>
	IEnumerator closeSequence()
	{
		if (!isOpened) yield break;

		//
		// All canvasgroups are hidden.
		isOpened = false;

		Transition.Unpop(this);
		Transition.Unpop(laptopOnDesk);

		// Input is cut at once, before the wait, so clicks during the hide cannot reach the
		// report.
		foreach (var canvasGroup in canvasGroups)
		{
			canvasGroup.interactable = false;
			canvasGroup.blocksRaycasts = false;
		}

		yield return new WaitForSeconds(nextScenarioOnCloseDelay);

		// HasNextScenario is checked after the wait, and its answer alone decides between loading
		// a scenario and leaving for the menu.
		if (SingletonBehaviour<StartEndUI>.Get().HasNextScenario())
		{
			//
			// Load the next scenario.
			SingletonBehaviour<StartEndUI>.Get().LoadNextScenario();
		}
		else
		{
			//
			// Return to the main menu.
			SingletonBehaviour<StartEndUI>.Get().GoToMainMenu();
		}
	}

	void Open()
	{
		// A second call while open does nothing, so neither the round-end event nor the cheat key
		// can restart the announcement.
		if (isOpened)
		{
			return;
		}

		//
		// All canvasgroups are shown.
		isOpened = true;

		//
		// Interact with thee score screen, not something behind.
		SingletonBehaviour<SigningUI>.Get().Close();
		SingletonBehaviour<PhoneUI>.Get().Close();
		SingletonBehaviour<NewspaperUI>.Get().Close();
		SingletonBehaviour<TrackTraceUI>.Get().Close();
		SingletonBehaviour<PopupUI>.Get().Kill();
		SingletonBehaviour<WatchesUI>.Get().Kill();

		//
		// Open the first tab.
		if (firstTime)
		{
			// With allSheets empty this only replays the sheet transition, and no tab is
			// activated.
			ShowSheet(0);
			firstTime = false;
		}

		//
		// Return to the beginning of the report.
		reportOpened = false;

		//
		// Show End Announce screen.
		endAnnounceScreen.gameObject.SetActive(true);
		// The announcement pops while the score screen gets PopStart, both under the open report
		// label that OpenReport uses to reverse them.
		Transition.Pop(endAnnounceScreen, "open report");
		Transition.PopStart(scoreScreen, "open report");
		// The next button stays hidden until OpenReport checks whether a next scenario exists.
		nextButton.gameObject.SetActive(false);

		openEndReportButtonLabel.LocalizeUppercase(LocalizationTag.REPORT_OPEN_BUTTON);
		endTitle.LocalizeUppercase(LocalizationTag.REPORT_END_TITLE);
		// Both titles use the loaded scenario's name in upper case; the report title puts the
		// localized REPORT_TITLE and a space in front of it.
		scenarioTitle.text = SingletonBehaviour<ScenarioImporter>.Get().loadedScenario.general.name.ToUpper();
		titleField.text = Localization.GetText(LocalizationTag.REPORT_TITLE).ToUpper() + " " + SingletonBehaviour<ScenarioImporter>.Get().loadedScenario.general.name.ToUpper();

		Transition.Pop(this);
		Transition.Pop(laptopOnDesk);

		// Input is enabled only after every show transition has started.
		foreach (var canvasGroup in canvasGroups)
		{
			canvasGroup.interactable = true;
			canvasGroup.blocksRaycasts = true;
		}
	}

	public void OpenReport()
	{
		// Only the first call in each opening swaps the screens; Open clears reportOpened for the
		// next one.
		if (reportOpened)
		{
			return;
		}

		reportOpened = true;

		Transition.Unpop(endAnnounceScreen, "open report");
		Transition.Pop(scoreScreen, "open report");

		// The button is shown only when StartEndUI reports a next scenario.
		nextButton.gameObject.SetActive(SingletonBehaviour<StartEndUI>.Get().HasNextScenario());

		// A shown button plays its Pop transition; a hidden one gets PopStart instead.
		if (nextButton.gameObject.activeSelf)
			Transition.Pop(nextButton);
		else
			Transition.PopStart(nextButton);
	}

	public Sheet AddSheet(LocalizationTag tabTitle)
	{
		//
		// Create a new sheet from the object pool.
		Sheet sheet = Pool.get(sheetsContainer, sheetPrefab);
		// The index is taken before the Add, so the first sheet is 0 and each index matches the
		// sheet's position in allSheets, which ShowSheet relies on.
		int sheetIndex = allSheets.Count;
		allSheets.Add(sheet);
		// Setup clears anything a pooled sheet kept from earlier use and adds its row-title
		// column, so callers can add columns straight away.
		sheet.Setup();

		//
		// Create a tab button from the object pool.
		TabButton tabButton = Pool.get(tabsContainer, tabButtonPrefab);
		// The tab keeps its sheet's index and passes it back to ShowSheet when clicked.
		tabButton.Setup(sheetIndex, tabTitle);
		allTabButtons.Add(tabButton);

		return sheet;
	}

	/// <summary>
	/// Activates the tab whose sheetIndex matches and deactivates every other tab, then makes only
	/// the matching sheet active. An index outside the list leaves all sheets hidden and all tabs
	/// deactivated.
	/// </summary>
	public void ShowSheet(int sheetIndex)
	{
		//
		// Visually activate the correct tab.
		foreach (TabButton tabButton in allTabButtons)
			if (tabButton.sheetIndex == sheetIndex)
				tabButton.Activate();
			else
				tabButton.Deactivate();

		//
		// Show the correct sheet, hide the rest.
		for (int i = 0; i < allSheets.Count; i++)
			allSheets[i].gameObject.SetActive(i == sheetIndex);

		// The sheet transition replays on every switch, including the one Open makes on the first
		// opening.
		Transition.Pop(this, "sheet");
	}

}
