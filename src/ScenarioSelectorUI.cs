/*
 * Drives the start-screen carousel of scenario cards. It spawns one pooled card per imported
 * scenario and plays an opening sequence. It then shows either the cards or the licence panel,
 * depending on whether access is granted. currentDisplay records which panel is up, and the pop,
 * unpop, scroll and pick methods return early when it does not match. Every frame, Update eases
 * each card toward a position and scale read from curves around the selected index, weighted by
 * the pop or unpop transition. Picking the current card runs a sequence that hides everything and
 * asks StartEndUI to load that scenario.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScenarioSelectorUI : SingletonBehaviour<ScenarioSelectorUI>, IPoppable
{
	/// <summary>
	/// While false, scrolls and picks that are not forced go through ConfirmBypassFlow, which sets
	/// this to true and then runs the retry. Being static, it is shared by every instance.
	/// </summary>
	public static bool flowBypassActivated = true;

	[ReadOnly]
	public int currentIndex;
	[ReadOnly]
	public float popTime;
	[ReadOnly]
	public float unpopTime;
	[ReadOnly]
	public bool popped;
	[ReadOnly]
	public bool started;
	[ReadOnly]
	public Display currentDisplay;

	[Header("Settings")]
	public AnimationCurve yPositionCurve;
	public AnimationCurve xPositionCurve;
	public AnimationCurve scaleCurve;
	public float maxY;
	public float maxX;
	public AnimationCurve popCurve;
	public AnimationCurve unpopCurve;
	public float popDuration;
	public float unpopDuration;

	[Header("References")]
	public CanvasGroup canvasGroup;
	public Transform masterShipperLogo;
	public Transform scenarioCardsContainer;
	public Transform pickScenarioButton;
	public Transform settings;
	public Transform backgroundGlow;
	public Transform couldNotLoad;
	public ScenarioCard scenarioCardPrefab;
	public LicenceCards licenceCards;

	[Header("State")]
	public List<ScenarioCard> cards = new List<ScenarioCard>();
	/// <summary>
	/// UpdatePositions eases the selected card at animationSpeedActive, so it settles faster than
	/// the others.
	/// </summary>
	public float animationSpeedInactive = 5f;
	public float animationSpeedActive = 10f;

	protected override void OnDestroying() {}
	protected override void OnEnabling() {}

	protected override void OnInitialize ()
	{
		gameObject.SetActive(true);
		canvasGroup.blocksRaycasts = true;
		canvasGroup.interactable = true;
		Transition.PopEnd(this);
		Transition.PopStart(masterShipperLogo);
		Transition.Deactivate(couldNotLoad);
	}

	void Start ()
	{
		// Cards are spawned before the coroutine, so PopScenarioCards at the end of startSequence
		// finds them.
		SpawnCards();
		StopAllCoroutines();
		StartCoroutine(startSequence());
	}

	void SpawnCards ()
	{
		List<Scenario> scenarios = ScenarioImporter.scenarios;
		// If scenarios or the tutorial are missing, the container and pick button are deactivated
		// and no cards are added, so PopScenarioCards later shows couldNotLoad instead.
		if (scenarios == null || scenarios.Count == 0 || !ScenarioImporter.AreScenariosLoaded || !ScenarioImporter.IsTutorialLoaded)
		{
			Transition.Deactivate(scenarioCardsContainer);
			Transition.Deactivate(pickScenarioButton);
			return;
		}
		else {
			cards.Clear();
		}

		foreach (Scenario scenario in scenarios)
		{
			ScenarioCard newScenarioCard = Pool.get<ScenarioCard>(scenarioCardsContainer, scenarioCardPrefab);
			newScenarioCard.Setup(scenario);
			cards.Add(newScenarioCard);
		}

		// The last card starts selected, so with 4 scenarios currentIndex is 3. Only that card is
		// uncovered and unclickable; the others keep their hider and a clickable button.
		currentIndex = cards.Count-1;

		foreach (ScenarioCard card in cards)
		{
			if (card == cards[currentIndex])
			{
				card.cardHider.SetActive(false);
				card.button.interactable = false;
			}
			else
			{
				card.cardHider.SetActive(true);
				card.button.interactable = true;
			}
		}
	}

	IEnumerator startSequence ()
	{
		Transition.PopStart(backgroundGlow);
		Transition.PopStart(masterShipperLogo);
		Transition.PopStart(pickScenarioButton);
		Transition.PopStart(settings);
		Transition.PopStart(scenarioCardsContainer);

		MusicPlayer.Get().Stop();
		
		// Bootup logos add their own length plus one second ahead of the shared one-second wait.
		if (CreditsUI.Get().ShouldShowBootupLogos())
		{
			yield return CreditsUI.Get().ShowBootupLogos();
			yield return new WaitForSeconds(1f);
		}
		yield return new WaitForSeconds(1f);
		
		Transition.Pop(backgroundGlow);
		Transition.Pop(masterShipperLogo);
		MusicPlayer.Get().Play();
		yield return new WaitForSeconds(1f);

		Transition.Pop(settings);
		// Until this is set, PopScenarioCards returns at once, so a delayed call from
		// CloseLicenceCards does nothing.
		started = true;

		if (LicenceCards.Get().IsAccessGranted())
		{
			PopScenarioCards();
		}
		else
		{
			PopLicenceCards();
		}
	}

	IEnumerator loadScenarioSequence ()
	{
		// Access is checked again at load time, and on denial the selector stays as it is.
		if (!LicenceManager.IsAccessGranted())
		{
			Debug.Log("Can't load scenario "+cards[currentIndex].scenario.scenarioID+", because licence is invalid.");
			LicenceManager.ShowAccessDeniedMessage();
			yield break;
		}

		// Input is blocked first, so no further pick or scroll starts while the UI hides over the
		// next second.
		canvasGroup.blocksRaycasts = false;
		canvasGroup.interactable = false;

		Transition.Unpop(settings);
		UnpopScenarioCards();

		yield return new WaitForSeconds(0.5f);

		Transition.Unpop(backgroundGlow);
		Transition.Unpop(masterShipperLogo);

		yield return new WaitForSeconds(0.5f);

		// The scenario ID comes from whichever card is selected when the sequence ends.
		StartEndUI.Get().LoadScenario(cards[currentIndex].scenario.scenarioID);
	}

	public void ExitGame ()
	{
		// Both unpop calls below check currentDisplay, so only the panel actually showing is
		// closed.
		Transition.Unpop(masterShipperLogo);
		UnpopScenarioCards();
		UnpopLicenceCards();

		StartEndUI.Get().ExitGame();
	}

	void UnpopScenarioCards ()
	{
		if (currentDisplay != Display.ScenarioCards)
		{
			return;
		}

		Transition.Unpop(pickScenarioButton);
		Transition.Unpop(scenarioCardsContainer);
		Transition.Deactivate(couldNotLoad);
		// Sets unpopTime, so UpdatePositions evaluates unpopCurve from this moment.
		Unpop();

		currentDisplay = Display.None;
	}

	void PopScenarioCards ()
	{
		if (started == false)
		{
			return;
		}

		if (currentDisplay == Display.ScenarioCards)
		{
			return;
		}

		currentDisplay = Display.ScenarioCards;
		Debug.Log("SCENARIO CARDS!");

		// With no cards, only the couldNotLoad notice is activated, though currentDisplay has
		// already become ScenarioCards.
		if (cards.Count > 0)
		{

			Pop();
			Transition.Pop(scenarioCardsContainer);
			Transition.Pop(pickScenarioButton);
			Debug.Log("POPOP!");

			// Back from a loaded scenario, the card of the scenario just played is picked.
			PickCard(cards[StartEndUI.wasLoading ? ScenarioImporter.scenarioID.clamp(0, cards.Count-1) : 0], true, false);
		}
		else
		{
			Transition.Activate(couldNotLoad);
		}
	}

	void UnpopLicenceCards ()
	{
		if (currentDisplay != Display.LicenceCards)
		{
			return;
		}
		
		LicenceCards.Get().Close();

		currentDisplay = Display.None;
	}

	void PopLicenceCards ()
	{
		if (currentDisplay == Display.LicenceCards)
		{
			return;
		}
		LicenceCards.Get().Open();

		currentDisplay = Display.LicenceCards;
	}

	public void ShowLicenceCards ()
	{
		// CancelInvoke drops any pending delayed pop, so quick toggles between panels leave only
		// the last one scheduled.
		CancelInvoke();
		UnpopScenarioCards();
		Invoke("PopLicenceCards", 1f);
	}

	public void CloseLicenceCards ()
	{
		CancelInvoke();
		UnpopLicenceCards();
		// As with ShowLicenceCards, the panel is only requested one second after the other starts
		// closing.
		Invoke("PopScenarioCards", 1f);
	}

	void Update ()
	{
		UpdatePositions();
		UpdateInput();
	}

	void OnEnable ()
	{
		// popped is set without touching popTime, so the pop curve is evaluated from the last
		// stored popTime.
		popped = true;
	}

	public enum Display
	{
		None,
		ScenarioCards,
		LicenceCards
	}

	/// <summary>
	/// In these callbacks, PopEnd and UnpopStart leave the cards popped, while PopStart and
	/// UnpopEnd leave them unpopped.
	/// </summary>
	public void PopEnd ()
	{
		Pop();
	}

	public void PopStart ()
	{
		Unpop();
	}

	public void UnpopStart ()
	{
		Pop();
	}

	public void UnpopEnd ()
	{
		Unpop();
	}

	public void Pop ()
	{
		popTime = Time.time;
		popped = true;
	}

	public void Unpop ()
	{
		unpopTime = Time.time;
		popped = false;
	}

	void UpdatePositions ()
	{
		float transition;

		if (popped)
		{
			// Elapsed time over duration gives the curve input. For example, 0.15 s into a 0.3 s
			// pop evaluates popCurve at 0.5.
			transition = popCurve.Evaluate((Time.time - popTime) / popDuration).clamp();
		}
		else
		{
			transition = unpopCurve.Evaluate((Time.time - unpopTime) / unpopDuration).clamp();
		}

		// Each card is spaced cardSpacing apart on the curves around 0.5, the selected card; with 4
		// cards that is 0.125, so card 0 with currentIndex 3 evaluates at 0.875. An empty list
		// makes it infinite but the loop body never runs.
		float cardSpacing = 1f / 2f / cards.Count;

		for (int i = 0; i < cards.Count; i++)
		{
			RectTransform rectTransform = cards[i].GetComponent<RectTransform>();

			float location = 0.5f + cardSpacing * (currentIndex - i);
			float speed;
			if (i == currentIndex)
			{
				speed = animationSpeedActive;
			}
			else
			{
				speed = animationSpeedInactive;
			}

			// A curve value is mapped around zero: 0.75 with maxY 200 and transition 1 gives
			// (1.5-1)*200 = 100, and 0.5 gives 0.
			float yPosition = (yPositionCurve.Evaluate(location) * 2f - 1f) * maxY * transition;
			float xPosition = (xPositionCurve.Evaluate(location) * 2f - 1f) * maxX * transition;
			Vector2 anchoredPosition = rectTransform.anchoredPosition;
			// Each frame the card closes a fraction of its remaining gap. With deltaTime 0.016 and
			// speed 10 the fraction is 0.16, so motion slows as the card nears its target.
			anchoredPosition.y += (yPosition - anchoredPosition.y) * (CytarixManager.deltaTime * speed).clamp();
			anchoredPosition.x += (xPosition - anchoredPosition.x) * (CytarixManager.deltaTime * speed).clamp();
			rectTransform.anchoredPosition = anchoredPosition;

			float scale = scaleCurve.Evaluate(location);
			float currentScale = rectTransform.localScale.x;
			// Only the x scale is read, and the result is applied to all three axes.
			currentScale += (scale - currentScale) * (CytarixManager.deltaTime * speed).clamp();
			rectTransform.localScale = Vector3.one * currentScale;
		}
	}

	public void PickCurrentCard ()
	{
		if (currentDisplay != Display.ScenarioCards)
		{
			return;
		}

		if (cards.Count == 0)
		{
			return;
		}

		// StopAllCoroutines ends a start sequence that may still be running before the load
		// sequence begins.
		StopAllCoroutines();
		StartCoroutine(loadScenarioSequence());
	}

	void ConfirmBypassFlow (System.Action onAccept)
	{
		flowBypassActivated = true;
		onAccept.Invoke();
	}

	public void PickCard (ScenarioCard card, bool force = false, bool ignoreMessage = false)
	{
		if (currentDisplay != Display.ScenarioCards)
		{
			return;
		}

		if (cards.Contains(card))
		{
			int index = cards.IndexOf(card);

			if (index == currentIndex)
			{
				return;
			}
			
			if (ignoreMessage)
			{
				return;
			}

			if (!force && !flowBypassActivated)
			{
				// The retry calls PickCard without force, and it gets past this check because
				// ConfirmBypassFlow has just set the flag.
				ConfirmBypassFlow (delegate {
					PickCard(card);
				});

				return;
			}

			// Moving one step at a time swaps the hider and button of the old and new selection
			// each time. For example, going from index 1 to 3 runs ScrollDown twice.
			while (currentIndex < index)
			{
				ScrollDown(true, false);
			}

			while (currentIndex > index)
			{
				ScrollUp(true, false);
			}
		}
	}

	public void ScrollUp (bool force = false, bool ignoreMessage = false)
	{
		if (currentDisplay != Display.ScenarioCards)
		{
			return;
		}
		
		if (!force && !flowBypassActivated)
		{
			if (ignoreMessage)
			{
				return;
			}
			
			ConfirmBypassFlow (delegate {
				ScrollUp();
			});

			return;
		}

		// Already at the first card, so nothing moves.
		if (currentIndex == 0)
		{
			return;
		}

		cards[currentIndex].cardHider.SetActive(true);
		cards[currentIndex].button.interactable = true;
		currentIndex--;
		// SetAsLastSibling puts the newly selected card last under its parent, so Unity UI draws
		// it above the others.
		cards[currentIndex].transform.SetAsLastSibling();
		cards[currentIndex].cardHider.SetActive(false);
		cards[currentIndex].button.interactable = false;
	}

	public void ScrollDown (bool force = false, bool ignoreMessage = false)
	{
		if (currentDisplay != Display.ScenarioCards)
		{
			return;
		}
		
		if (!force && !flowBypassActivated)
		{
			if (ignoreMessage)
			{
				return;
			}
			
			ConfirmBypassFlow (delegate {
				ScrollDown();
			});

			return;
		}

		// Stops at the last card; going further would index past the end of cards.
		if (currentIndex+1 >= cards.Count)
		{
			return;
		}

		cards[currentIndex].cardHider.SetActive(true);
		cards[currentIndex].button.interactable = true;
		currentIndex++;
		cards[currentIndex].transform.SetAsLastSibling();
		cards[currentIndex].cardHider.SetActive(false);
		cards[currentIndex].button.interactable = false;
	}

	void UpdateInput()
	{
		if (currentDisplay != Display.ScenarioCards)
		{
			return;
		}

		// Input passes ignoreMessage true, so while the bypass flag is false these calls return
		// instead of prompting.
		if (Input.GetAxis("Mouse ScrollWheel") > 0f)
		{
			ScrollUp(false, true);
		}

		if (Input.GetAxis("Mouse ScrollWheel") < 0f)
		{
			ScrollDown(false, true);
		}

		// Down and left arrows move toward index 0, like wheel up; up and right arrows move toward
		// the end, like wheel down.
		if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			ScrollUp(false, true);
		}

		if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			ScrollDown(false, true);
		}

		if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			ScrollDown(false, true);
		}

		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			ScrollUp(false, true);
		}
	}
}
