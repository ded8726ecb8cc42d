using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Shows one card per provider as a fanned stack. currentIndex is the focused card, and new cards
/// are added at the end and take focus.
/// </summary>
public class CardWheel : SingletonBehaviour<CardWheel>, IPoppable {
	[Header("Settings")]
	public AnimationCurve yPositionCurve;
	public AnimationCurve xPositionCurve;
	public AnimationCurve scaleCurve;
	
	public float maxY = 0f;
	public float maxX = 0f;

	public AnimationCurve popCurve;
	public AnimationCurve unpopCurve;
	public float popDuration;
	public float unpopDuration;

	[Header("State")]
	[ReadOnly]
	public float popTime = 0f;
	[ReadOnly]
	public float unpopTime = 0f;
	[ReadOnly]
	public bool popped = false;
	[ReadOnly]
	public bool viewingOnly = false;

	public float animationSpeedInactive = 5f;
	public float animationSpeedActive = 10f;

	[Header("References")]
	public List<ContactCard> cardPrefabs;
	public GameState gameState;
	public Transform cardsContainer;
	public Text availabilityTitle;
	public Text availabilityValues;
	public GameObject pickingButton;

	public List<AudioClip> cardFlicks;

	[Header("State")]
	public List<ContactCard> cards = new List<ContactCard>();
	public int currentIndex = 0;

	protected override void OnInitialize() {
		SingletonBehaviour<GameEvents>.Get().onRoundStarted += OnRoundStarted;
		
		availabilityTitle.text = Localization.GetText(LocalizationTag.LABEL_LSP_DEPARTURE_DAYS).ToUpper();
	}

	protected override void OnEnabling() {
	}

	protected override void OnDestroying() {
	}

	public void SetViewingOnly(bool viewingOnly) {
		this.viewingOnly = viewingOnly;
		pickingButton.SetActive(!viewingOnly);
	}

	private void OnRoundStarted() {
		SpawnCards();
	}

	private void SpawnCards() {
		// Get rid of old cards
		cards.Clear();
		// Cards come from a pool, so the list and the container children must both be reset before
		// respawning, or stale cards would keep being positioned.
		Pool.putChildren(cardsContainer);
		
		// Get the list of new providers from the gamestate
		HashSet<Provider> providers = gameState.GetProviders();

		// Cycle through the provider, instantiating a card for each one in the list
		int index = 0;
		foreach (var provider in providers) {
			// Prefabs cycle by spawn order, so card i uses prefab i modulo the prefab count.
			ContactCard card = Pool.get<ContactCard>(cardsContainer, cardPrefabs.GetLooped(index++));
			card.Setup(provider);
			cards.Add(card);
			card.transform.localPosition = Vector3.zero;
		}

		// With no providers yet, cards is empty and SelectLastCard shows no provider.
		SelectLastCard();

		// Unsubscribing first keeps one handler across rounds; without it, each round would spawn
		// one more duplicate card per added provider.
		SingletonBehaviour<GameEvents>.Get().onProviderAdded -= OnProviderAdded;
		SingletonBehaviour<GameEvents>.Get().onProviderAdded += OnProviderAdded;
	}

	private void OnProviderAdded(ProviderState newProvider) {
		// Spawn a new card for that provider
		
		ContactCard card = Pool.get<ContactCard>(cardsContainer, cardPrefabs.GetLooped(cards.Count));
		card.Setup(newProvider.Provider);
		cards.Add(card);
		card.transform.localPosition = Vector3.zero;
		
		SelectLastCard();
	}

	/// <summary>
	/// Only the focused card is uncovered. Hidden cards stay clickable so a click can scroll to
	/// them, while the focused card's button is disabled in viewing-only mode.
	/// </summary>
	private void SelectLastCard() {
		currentIndex = cards.Count - 1;
		foreach (var card in cards) {
			if (card == cards[currentIndex]) {
				card.cardHider.SetActive(false);
				card.button.interactable = !viewingOnly;
			}
			else {
				card.cardHider.SetActive(true);
				card.button.interactable = true;
			}
		}
		
		if (cards.Count > 0) SingletonBehaviour<ProviderInfoLaptop>.Get().ShowProvider(cards[currentIndex].provider);
	}

	private void OnEnable() {
		popped = true;
	}

	/// <summary>
	/// Pop and unpop callbacks are cross-wired: the end of a pop and the start of an unpop both
	/// pop, and the other two unpop.
	/// </summary>
	public void PopEnd() {
		Pop();
	}

	public void PopStart() {
		Unpop();
	}

	public void UnpopStart() {
		Pop();
	}

	public void UnpopEnd() {
		Unpop();
	}

	public void Pop() {
		popTime = Time.time;
		popped = true;
	}

	public void Unpop() {
		unpopTime = Time.time;
		popped = false;
	}

	void Update() {
		UpdatePositions();
		UpdateInput();
		UpdateVisibility();
	}	

	void UpdateVisibility() {
		pickingButton.SetActive(!viewingOnly);
	}

	void UpdatePositions() {
		// Progress the pop animation
		float curveValue = 0;
		if (popped) {
			// The curve value scales only the vertical spread, so unpopping collapses cards onto
			// the x curve's line.
			curveValue = popCurve.Evaluate((Time.time - popTime) / popDuration).clamp();
		}
		else {
			curveValue = unpopCurve.Evaluate((Time.time - unpopTime) / unpopDuration).clamp();
		}

		// Determine how far apart each card are spaced, from 0 to 1
		float cardSpacing = 0.5f / Mathf.Max(12, cards.Count);

		// handle positions of every card, with currentIndex at X = 0
		// Another index in the list is just found by how far away it is from current index * cardSpacing (from above)
		// Eg. if the total number of cards is 8, then the card spacing is 0.5 / 12. With the current index at 3, each card would be:
		// 0.5 + cardSpacing * (3 - 0) // 3 above
		// 0.5 + cardSpacing * (3 - 1) // 2 above
		// 0.5 + cardSpacing * (3 - 2) // 1 above
		// 0.5 + cardSpacing * (3 - 3) // Current card
		// 0.5 + cardSpacing * (3 - 4) // 1 below
		// 0.5 + cardSpacing * (3 - 5) // 2 below

		// This value then gets plugged into the animation curves above.
		for (int i = 0; i < cards.Count; i++) {
			// Determine the position
			var rt = cards[i].GetComponent<RectTransform>();

			// Cards before the focused one evaluate above 0.5 and cards after it below, so the
			// focused card always sits at 0.5.
			float eval = 0.5f + cardSpacing * (currentIndex - i);

			// Set animation speed depending on whether or not it's the current card
			float iSpeedOption = i == currentIndex ? animationSpeedActive : animationSpeedInactive;

			// Evaluate the animation curves
			float ty = (yPositionCurve.Evaluate(eval) * 2 - 1) * maxY * curveValue;
			float tx = (xPositionCurve.Evaluate(eval) * 2 - 1) * maxX;

			var pos = rt.anchoredPosition;
			// This is frame-rate-based easing toward the target. The factor is clamped so that a
			// long frame snaps to the target instead of overshooting.
			pos.y = pos.y + (ty - pos.y) * (CytarixManager.deltaTime * iSpeedOption).clamp();
			pos.x = pos.x + (tx - pos.x) * (CytarixManager.deltaTime * iSpeedOption).clamp();
			rt.anchoredPosition = pos;


			// Determine the scale
			float ts = scaleCurve.Evaluate(eval);
			// The x scale is read as the current uniform scale, so any non-uniform scale is
			// overwritten.
			var s = rt.localScale.x;
			s = s + (ts - s) * (CytarixManager.deltaTime * iSpeedOption).clamp();
			rt.localScale = Vector3.one * s;
		}
	}

	public void PickCurrentCard() {
		if (cards.Count > 0) PickCard(cards[currentIndex]);
	}
	
	public void PickCard(ContactCard card) {
		if (cards.Contains(card)) {
			SFXManager.PlayRandom(cardFlicks);
			
			// This is a tutorial if statement :OOOOOOOO 8SIGN_WRONG
			// Use SingletonBehaviour<TutorialManager>.Get() to access or check anything you need for the tutorial
			// Ensure your tutorial steps have been locked in though
			var cardIndex = cards.IndexOf(card);
			if (cardIndex == currentIndex) {
				if (viewingOnly) {
					return;
				}
				// During this tutorial step, only the card at index 0 may be signed.
				if (SingletonBehaviour<TutorialManager>.Get().IsTutorialStep(TutorialStep.Step09_ContractBanner)) {
					// Only let the player sign the best contract
					if (cardIndex != 0) {
						SingletonBehaviour<PopupUI>.Get().ShowMessage(LocalizationTag.TUTORIAL_8SIGN_WRONG);
						return;
					}
				}
				SingletonBehaviour<SigningUI>.Get().PickCard(card.provider);
			}
			else {
				// Scroll to the card
				while (currentIndex < cardIndex) {
					ScrollDown();
				}
				while (currentIndex > cardIndex) {
					ScrollUp();
				}
			}
		}
	}

	public void ScrollUp() {
		if (currentIndex <= 0) {
			return;
		}
		cards[currentIndex].cardHider.SetActive(true);
		cards[currentIndex].button.interactable = true;
		--currentIndex;
		// Moving the card to the last sibling draws the focused card on top of the others.
		cards[currentIndex].transform.SetAsLastSibling();
		cards[currentIndex].cardHider.SetActive(false);
		cards[currentIndex].button.interactable = !viewingOnly;

		UpdateCardInfo();
	}

	public void ScrollDown() {
		if (currentIndex + 1 >= cards.Count) {
			return;
		}

		cards[currentIndex].cardHider.SetActive(true);
		cards[currentIndex].button.interactable = true;
		++currentIndex;
		cards[currentIndex].transform.SetAsLastSibling();
		cards[currentIndex].cardHider.SetActive(false);
		cards[currentIndex].button.interactable = !viewingOnly;

		UpdateCardInfo();
	}

	void UpdateCardInfo() {
		SingletonBehaviour<ProviderInfoLaptop>.Get().ShowProvider(cards[currentIndex].provider);
	}

	void UpdateInput() {
		// Input is ignored while the wheel is unpopped.
		if (!popped) {
			return;
		}
		// Wheel up and both up and left arrows go toward index 0, while the others go toward the
		// end. Several inputs in one frame each scroll once.
		if (Input.GetAxis("Mouse ScrollWheel") > 0)
		{
			SFXManager.PlayRandom(cardFlicks);
			ScrollUp();
		}
		if (Input.GetAxis("Mouse ScrollWheel") < 0)
		{
			SFXManager.PlayRandom(cardFlicks);
			ScrollDown();
		}

		if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			SFXManager.PlayRandom(cardFlicks);
			ScrollDown();
		}
		if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			SFXManager.PlayRandom(cardFlicks);
			ScrollUp();
		}
		
		if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			SFXManager.PlayRandom(cardFlicks);
			ScrollDown();
		}
		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			SFXManager.PlayRandom(cardFlicks);
			ScrollUp();
		}
	}
}
