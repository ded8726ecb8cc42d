/*
 * Fills a paper-style order card. Awake writes the localized titles into the labels and
 * information fields once, and DisplayOrder later fills in one order's values. The order's product
 * type sets both the icon and the priority text. The two day enums become day names. The two
 * stored weeks are converted to display weeks by the game clock and then formatted as week values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OrderPaper : MonoBehaviour
{
    [Header("References")]
    public Text orderLabel;
    public Text weeklyText;
    public Text periodText;
    public Image productType;
    public InformationField infoTEU;
    public InformationField infoPrio;
    public InformationField infoFromDay;
    public InformationField infoToDay;
    public InformationField infoFromWeek;
    public InformationField infoToWeek;

    [Header("Settings")]
    public List<Sprite> productTypeIcons = new List<Sprite>();

    private void Awake()
    {
        orderLabel.text = Localization.GetText(LocalizationTag.LABEL_ORDER).ToUpper();

        infoTEU.SetTitle(Localization.GetText(LocalizationTag.LABEL_TEU));
        infoPrio.SetTitle(Localization.GetText(LocalizationTag.LABEL_PRIORITY));
        infoFromDay.SetTitle(Localization.GetText(LocalizationTag.LABEL_DELIVERY_FROM));
        infoToDay.SetTitle(Localization.GetText(LocalizationTag.LABEL_DELIVERY_EXPECTED));
        infoFromWeek.SetTitle(Localization.GetText(LocalizationTag.LABEL_DELIVERY_WEEK_START));
        infoToWeek.SetTitle(Localization.GetText(LocalizationTag.LABEL_DELIVERY_WEEK_END));
        weeklyText.text = Localization.GetText(LocalizationTag.LABEL_WEEKLY).ToUpper();
        periodText.text = Localization.GetText(LocalizationTag.LABEL_PERIOD).ToUpper();
    }

    public void DisplayOrder(Order toDisplay)
    {
        productType.sprite = productTypeIcons[(int)toDisplay.productTypeEnum];
        infoTEU.SetContent(toDisplay.weeklyTEU.ToString());
        // The priority text comes from offsetting PRODUCT_TYPE_0_PRIO_VALUE by the product type
        // index, not from a separate priority field on the order.
        infoPrio.SetContent(Localization.GetTextOffsetted(LocalizationTag.PRODUCT_TYPE_0_PRIO_VALUE, (int)toDisplay.productTypeEnum));

        infoFromDay.SetContent(Localization.GetTextOffsetted(LocalizationTag.DAY_0, (int)toDisplay.dayAvailableEnum));
        infoToDay.SetContent(Localization.GetTextOffsetted(LocalizationTag.DAY_0, (int)toDisplay.dayExpectedEnum));

        // weekActivate goes through GetDisplayWeek before formatting, so the paper shows the
        // clock's display week rather than the raw stored week.
        infoFromWeek.SetContent(Localization.GetValue(LocalizationUnit.WEEK, SingletonBehaviour<GameClock>.Get().GetDisplayWeek(toDisplay.weekActivate)));
        infoToWeek.SetContent(Localization.GetValue(LocalizationUnit.WEEK, SingletonBehaviour<GameClock>.Get().GetDisplayWeek(toDisplay.weekDeactivate)));
    }
}
