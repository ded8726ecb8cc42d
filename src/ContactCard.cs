/*
 * Fills a card's UI from a provider: route text, name, logo, minimum cost with an optional
 * pre-price label, and a modality icon. Setup must run before PickMe, because it stores the
 * provider the card wheel reads. PickMe hands this card to the CardWheel singleton. The wheel
 * scrolls to the card, or, if it is already the current card, passes its provider on to signing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ContactCard : MonoBehaviour {

	[Header("References")]
	public Button button;
	public Image providerLogo;
	public Text providerName;
	public Text route;
	public Text prePrice;
	public Text price;
	public Text postPrice;
	public Image modality;
	public GameObject cardHider;
	
	/// <summary>
	/// Null until Setup runs, and only Setup assigns it, so the wheel reads whichever provider was
	/// set last.
	/// </summary>
	public Provider provider { get; private set; }

	public void Setup(Provider provider) {
		// Replaces the inspector reference with the first Button among the children, so CardWheel
		// toggles the interactable state of that button.
		button = GetComponentInChildren<Button>();
		this.provider = provider;

		// 1. Update the route
		SetRoute();
		
		// 2. Update sprites/text
		providerName.text = provider.name;
		providerLogo.sprite = IconManager.GetProviderLogo(provider.iconIDEnum);

		// 3. Add costs
		bool isExactCost;
		// When the cost is not exact, the pre-price text is shown before it.
		int cost = provider.GetMinCost(out isExactCost);
		prePrice.text = Localization.GetText(LocalizationTag.PROVIDER_PRICE_PRETEXT);
		prePrice.gameObject.SetActive(!isExactCost);
		price.text = Localization.GetValue(LocalizationUnit.COST, cost.ToString());
		postPrice.text = Localization.GetText(LocalizationTag.PROVIDER_PRICE_POSTTEXT);

		// 4. Add modality
		// The modalities are copied into a list to count them. Zero modalities also fall through
		// to the multi-modality icon.
		var modalities = new List<Modality>(provider.GetModalities());
		if (modalities.Count == 1) {
			modality.sprite = IconManager.GetModalityIcon(modalities[0]);
		}
		else {
			modality.sprite = IconManager.GetMultiModalityIcon();
		}
	}

	void SetRoute() {
		string ROUTE_FROM = Localization.GetText(LocalizationTag.PROVIDER_ROUTE_FROM); // "From"
		string ROUTE_TO = Localization.GetText(LocalizationTag.PROVIDER_ROUTE_TO);
		string ROUTE_VIA = Localization.GetText(LocalizationTag.PROVIDER_ROUTE_VIA);
		string ROUTE_DIRECT = Localization.GetText(LocalizationTag.PROVIDER_ROUTE_DIRECT);

		string PORT = Localization.GetText(LocalizationTag.NODE_PORT); // "Port"
		string NORTH = Localization.GetText(LocalizationTag.NODE_NORTH); // "North"
		string SOUTH = Localization.GetText(LocalizationTag.NODE_SOUTH); // "South"
		string DESTI = Localization.GetText(LocalizationTag.NODE_DESTI); // "Destination"

		// A route type with no case below leaves route.text unchanged, still showing whatever it
		// held before.
		switch (provider.GetRouteType(true)) {
			case RouteType.PortToNorth:
				route.text = $"{PORT} - {NORTH}";
				break;
			case RouteType.PortToSouth:
				route.text = $"{PORT} - {SOUTH}";
				break;

			case RouteType.PortToDestiDirect:
				route.text = $"{PORT} - {DESTI} {ROUTE_DIRECT}";
				break;
			// The destination is wrapped in parentheses when last mile is not included, e.g. "Port
			// - North - (Destination)" instead of "Port - North - Destination".
			case RouteType.PortToDestiViaNorth:
				route.text = $"{PORT} - {NORTH} - {(provider.IsOptionIncluded(ContractOption.IncludingLastMile) ? DESTI : $"({DESTI})")}";
				break;
			case RouteType.PortToDestiViaSouth:
				route.text = $"{PORT} - {SOUTH} - {(provider.IsOptionIncluded(ContractOption.IncludingLastMile) ? DESTI : $"({DESTI})")}";
				break;

			case RouteType.NorthToDesti:
				route.text = $"{NORTH} - {DESTI}";
				break;
			case RouteType.SouthToDesti:
				route.text = $"{SOUTH} - {DESTI}";
				break;
			case RouteType.Invalid:
				route.text = "#ROUTE INVALID";
				break;
		}
	}

	public void PickMe() {
		// When no CardWheel is found, picking does nothing.
		if (SingletonBehaviour<CardWheel>.Get() != null) {
			SingletonBehaviour<CardWheel>.Get().PickCard(this);
		}
	}
}
