/*
 * A singleton for the desk newspaper. It subscribes to news and day-start events, marks the paper
 * as fresh on each new item, and stops offering it from hideNewspaperFrom onward. newspaperActive
 * means there is something to offer, and newspaperOpened means the full view is up. The desk icon
 * shows only when active and not opened, so each method checks the other flag before popping or
 * unpopping it. Open and Close also toggle the blocking canvas groups, advance tutorial steps,
 * start or close the watch workload, and log the player action.
 */
using UnityEngine;
using UnityEngine.UI;

// controls the newspaper
public class NewspaperUI : SingletonBehaviour<NewspaperUI>
{
    [Header("Settings")]
    public Weekday hideNewspaperFrom;   // stop showing the newspaper on incoming mail from this weekday

    [Header("State")]
    [ReadOnly] public bool newspaperActive;  // show a new news item on the desk
    [ReadOnly] public bool newspaperOpened;  // if true the newspaper is opened on the desk
    NewsItem latestNewsItem;

    [Header("References")]
    public CanvasGroup[] canvasGroups;
    public Image newspaperOnDesk;
    public Sprite newNewspaperSprite;
    public Sprite readNewspaperSprite;
    public Text newsTitle;
    public Text newsBody;
    public Text newsSource;
    public Text newsWeek;

    [Space(20)]
    public GameSimulation simulation;


    protected override void OnDestroying() { }

    protected override void OnEnabling() { }

    protected override void OnInitialize()
    {
        // make sure this object is active
        gameObject.SetActive(true);

        Transition.PopStart(this, "");

        // make sure the newspaper on the desk is shown
        Transition.PopStart(newspaperOnDesk, "");

        // hide raycast mask
        foreach (CanvasGroup cg in canvasGroups)
        {
            cg.interactable = false;
            cg.blocksRaycasts = false;
        }

        // get news items
        SingletonBehaviour<GameEvents>.Get().onNewsItemAvailable += OnNewsItemAvailable;
        SingletonBehaviour<GameEvents>.Get().onDayStarted += OnDayChanged;
    }

    void OnDayChanged(Date date)
    {
        // Compares weekdays by enum order, so every day on or after the setting hides the paper. A
        // later news item still reactivates it through OnNewsItemAvailable.
        if (date.day >= hideNewspaperFrom)
        {
            InactivateNewspaper();
        }
    }

    void OnNewsItemAvailable(NewsItem newsItem)
    {
        // The item and sprite are replaced even when the paper is already active;
        // ActivateNewspaper then returns early.
        latestNewsItem = newsItem;
        newspaperOnDesk.sprite = newNewspaperSprite;
        ActivateNewspaper();
    }

    public void InactivateNewspaper()
    {
        if (!newspaperActive)
            return;

        newspaperActive = false;

        if (!newspaperOpened)
            Transition.Unpop(newspaperOnDesk, "");
    }

    public void ActivateNewspaper()
    {
        if (newspaperActive)
            return;

        newspaperActive = true;

        if (!newspaperOpened)
            Transition.Pop(newspaperOnDesk, "");
    }

    void DisplayLatestNewsIten()
    {
        // With no item yet, the previous text stays as it was.
        if (latestNewsItem == null)
            return;

        newsTitle.text = latestNewsItem.title.ToUpper();
        newsBody.text = latestNewsItem.body;
        newsSource.text = latestNewsItem.source.ToUpper();
        // The week line is the uppercased localized prefix, the display week and the current year
        // from the system clock.
        newsWeek.text = Localization.GetText(LocalizationTag.WEEK_PREFIX).ToUpper() + " " + SingletonBehaviour<GameClock>.Get().GetDisplayWeek(latestNewsItem.week) + " " + System.DateTime.Now.Year;
    }

    public void Close()
    {
        if (!newspaperOpened)
            return;

        Transition.Unpop(this, "");

        foreach (CanvasGroup cg in canvasGroups)
        {
            cg.interactable = false;
            cg.blocksRaycasts = false;
        }

        newspaperOpened = false;

        // After reading, the desk shows the read sprite until the next item arrives.
        newspaperOnDesk.sprite = readNewspaperSprite;

        SingletonBehaviour<TutorialManager>.Get().HandleTutorialStep(TutorialStep.Step06_Mail);

        SingletonBehaviour<WatchesUI>.Get().Close();

        // Restores the desk icon only if the paper is still active.
        if (newspaperActive)
            Transition.Pop(newspaperOnDesk, "");

        if (latestNewsItem != null)
            SingletonBehaviour<LoggedEvents>.Get().AddEvent(new PlayerAction_NewsClosed(latestNewsItem));
    }

    public void Open()
    {
        gameObject.SetActive(true);

        Transition.Pop(this, "");

        foreach (CanvasGroup cg in canvasGroups)
        {
            cg.interactable = true;
            cg.blocksRaycasts = true;
        }

        newspaperOpened = true;

        SingletonBehaviour<TutorialManager>.Get().HandleTutorialStep(TutorialStep.Step05_Newspaper);

        SingletonBehaviour<WatchesUI>.Get().StartWorkload(ProductType.None);

        DisplayLatestNewsIten();

        // Hides the desk icon while the full newspaper is open.
        if (newspaperActive)
            Transition.Unpop(newspaperOnDesk, "");

        if (latestNewsItem != null)
            SingletonBehaviour<LoggedEvents>.Get().AddEvent(new PlayerAction_NewsOpened(latestNewsItem));
    }
}
