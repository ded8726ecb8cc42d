/*
 * Runs the scripted tutorial, which is active only when ScenarioImporter.scenarioID is 0. Callers
 * report game events as TutorialStep values to HandleTutorialStep, which acts only when the
 * reported step matches currentTutorialStep. On a match it shows that step's localized messages
 * through PopupUI and registers an accept handler. When the player accepts, the handler applies
 * any step-specific clock, music or notification change, advances currentTutorialStep by one and
 * passes the new step to TutorialHelperUI. SpeedupTo runs a coroutine that raises the clock's
 * TimeScale until a given week and day are reached, then sets a second scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : SingletonBehaviour<TutorialManager>
{
    /// <summary>
    /// This is the state shared by the guard and the accept handler. HandleTutorialStep only
    /// proceeds when the reported step equals this value, and the handler advances it by one, so
    /// the TutorialStep values must be declared in play order.
    /// </summary>
    [ReadOnly]
    public TutorialStep currentTutorialStep;
    /// <summary>
    /// In the tutorial scenario, Start makes this clip the only entry in the MusicPlayer playlist.
    /// </summary>
    public AudioClip tutorialMusic;
    /// <summary>
    /// When true, every popup of messages is force-accepted through PopupUI right after it is
    /// shown, instead of waiting for the player.
    /// </summary>
    bool skipText = false;


    // Called when the object is enabled.
    protected override void OnEnabling()
    {

    }

    // Called when the object is initialized.
    protected override void OnInitialize()
    {

    }

    /// <summary>
    /// Called when the object becomes enabled and active.
    /// </summary>
    void Start()
    {
        // Any current music is stopped and the playlist is replaced, but nothing is played here;
        // the Step01_Intro accept handler calls Play.
        if (isTutorial)
        {
            if (SingletonBehaviour<MusicPlayer>.Get().IsPlaying()) SingletonBehaviour<MusicPlayer>.Get().Stop();
            SingletonBehaviour<MusicPlayer>.Get().music.Clear();
            SingletonBehaviour<MusicPlayer>.Get().music.Add(tutorialMusic);
        }
    }

    // Called when the object is destroying.
    protected override void OnDestroying()
    {

    }

    /// <summary>
    /// The tutorial is scenario 0. Any other scenario ID makes IsTutorialStep false, which turns
    /// HandleTutorialStep into a no-op.
    /// </summary>
    public bool isTutorial
    {
        get { return ScenarioImporter.scenarioID == 0; }
    }

    public bool IsTutorialStep(TutorialStep step)
    {
        return isTutorial && currentTutorialStep == step;
    }

    public void HandleTutorialStep(TutorialStep step)
    {
        // Reports for any step other than the current one are ignored. For example, reporting
        // Step05_Newspaper while on Step03_Cardbox returns here without effect.
        if (!IsTutorialStep(step)) return;

        var messages = new List<LocalizationTag>();
        // The guard above has made currentTutorialStep equal to step, so switching on either gives
        // the same case. Step_End and any unlisted value leave the list empty.
        switch (currentTutorialStep)
        {
            case TutorialStep.Step01_Intro:
                messages.Add(LocalizationTag.TUTORIAL_1INTRO_1);
                messages.Add(LocalizationTag.TUTORIAL_1INTRO_2);
                messages.Add(LocalizationTag.TUTORIAL_1INTRO_3);
                messages.Add(LocalizationTag.TUTORIAL_1INTRO_4);
                messages.Add(LocalizationTag.TUTORIAL_1INTRO_5);
                break;

            case TutorialStep.Step02_Laptop:
                messages.Add(LocalizationTag.TUTORIAL_2LAPTOP_1);
                messages.Add(LocalizationTag.TUTORIAL_2LAPTOP_2);
                break;

            case TutorialStep.Step03_Cardbox:
                messages.Add(LocalizationTag.TUTORIAL_3CARDBOX_1);
                messages.Add(LocalizationTag.TUTORIAL_3CARDBOX_2);
                break;

            case TutorialStep.Step04_KPI:
                messages.Add(LocalizationTag.TUTORIAL_4KPI_1);
                messages.Add(LocalizationTag.TUTORIAL_4KPI_2);
                messages.Add(LocalizationTag.TUTORIAL_4KPI_3);
                messages.Add(LocalizationTag.TUTORIAL_4KPI_4);
                messages.Add(LocalizationTag.TUTORIAL_4KPI_5);
                messages.Add(LocalizationTag.TUTORIAL_4KPI_6);
                messages.Add(LocalizationTag.TUTORIAL_4KPI_7);
                break;

            case TutorialStep.Step05_Newspaper:
                messages.Add(LocalizationTag.TUTORIAL_5NEWSPAPER_1);
                messages.Add(LocalizationTag.TUTORIAL_5NEWSPAPER_2);
                messages.Add(LocalizationTag.TUTORIAL_5NEWSPAPER_3);
                break;

            case TutorialStep.Step06_Mail:
                messages.Add(LocalizationTag.TUTORIAL_6NEWSPAPER_1);
                messages.Add(LocalizationTag.TUTORIAL_6PHONE_1);
                messages.Add(LocalizationTag.TUTORIAL_6PHONE_2);
                messages.Add(LocalizationTag.TUTORIAL_6LETTER_1);
                messages.Add(LocalizationTag.TUTORIAL_6LETTER_2);
                break;

            case TutorialStep.Step07_OrderBanner:
                messages.Add(LocalizationTag.TUTORIAL_7ORDERBANNER_1);
                messages.Add(LocalizationTag.TUTORIAL_7ORDERBANNER_2);
                messages.Add(LocalizationTag.TUTORIAL_7ORDERBANNER_3);
                messages.Add(LocalizationTag.TUTORIAL_7ORDERBANNER_4);
                messages.Add(LocalizationTag.TUTORIAL_7TIME_1);
                messages.Add(LocalizationTag.TUTORIAL_7TIME_2);
                messages.Add(LocalizationTag.TUTORIAL_7TIME_3);
                messages.Add(LocalizationTag.TUTORIAL_7TIME_4);
                messages.Add(LocalizationTag.TUTORIAL_7SIGN_1);
                break;

            case TutorialStep.Step08_Sign1st:
                messages.Add(LocalizationTag.TUTORIAL_8SIGN_1);
                break;

            case TutorialStep.Step09_ContractBanner:
                messages.Add(LocalizationTag.TUTORIAL_9CONTRACTBANNER_1);
                messages.Add(LocalizationTag.TUTORIAL_9CONTRACTBANNER_2);
                messages.Add(LocalizationTag.TUTORIAL_9CONTRACTBANNER_3);
                messages.Add(LocalizationTag.TUTORIAL_9CONTRACTBANNER_4);
                messages.Add(LocalizationTag.TUTORIAL_9CONTRACTBANNER_5);
                messages.Add(LocalizationTag.TUTORIAL_9CONTRACTBANNER_6);
                messages.Add(LocalizationTag.TUTORIAL_9CONTRACTBANNER_7);
                messages.Add(LocalizationTag.TUTORIAL_9CONTRACTBANNER_8);
                messages.Add(LocalizationTag.TUTORIAL_9CONTRACTBANNER_9);
                messages.Add(LocalizationTag.TUTORIAL_9CONTRACTBANNER_10);
                break;

            case TutorialStep.Step10_Signed2nd:
                messages.Add(LocalizationTag.TUTORIAL_10LASTMILE_1);
                break;

            case TutorialStep.Step11_DeliveryTooLate:
                messages.Add(LocalizationTag.TUTORIAL_11LATE_1);
                messages.Add(LocalizationTag.TUTORIAL_11LATE_2);
                messages.Add(LocalizationTag.TUTORIAL_11LATE_3);
                messages.Add(LocalizationTag.TUTORIAL_11LATE_4);
                break;

            case TutorialStep.Step12_StatusUpdateRequest:
                messages.Add(LocalizationTag.TUTORIAL_12STATUSREQUEST_1);
                break;

            case TutorialStep.Step13_StartPractise:
                messages.Add(LocalizationTag.TUTORIAL_13CONTINUEPRACTISE_1);
                messages.Add(LocalizationTag.TUTORIAL_13CONTINUEPRACTISE_2);
                messages.Add(LocalizationTag.TUTORIAL_13CONTINUEPRACTISE_3);
                break;

            case TutorialStep.Step14_BecomeMasterShipper:
                messages.Add(LocalizationTag.TUTORIAL_14MASTERSHIPPER_1);
                messages.Add(LocalizationTag.TUTORIAL_14MASTERSHIPPER_2);
                break;

            case TutorialStep.Step_End:
                break;

            default:
                break;
        }
        // With an empty list no popup is shown and no accept handler is set, so the step does not
        // advance. For example, Step_End stays current for good.
        if (messages.Count > 0)
        {
            // The intro pauses the clock before its messages appear. In this class the clock is
            // next unpaused by the Step10_Signed2nd accept handler.
            if (currentTutorialStep == TutorialStep.Step01_Intro)
            {
                SingletonBehaviour<GameClock>.Get().PauseClock();
            }

            // Order letter notifications are switched off for the intro and switched back on when
            // the Step05_Newspaper messages are accepted.
            if (currentTutorialStep == TutorialStep.Step01_Intro)
            {
                SingletonBehaviour<OrderLettersUI>.Get().SetNotificationEnabled(false);
            }

            // The late-delivery step pauses the clock again and sets TimeScale back to 1 after the
            // speed-up started at Step10_Signed2nd. The clock stays paused until
            // Step13_StartPractise is accepted.
            if (currentTutorialStep == TutorialStep.Step11_DeliveryTooLate)
            {
                SingletonBehaviour<GameClock>.Get().PauseClock();
                SingletonBehaviour<GameClock>.Get().TimeScale = 1F;
            }

            // Hotspots are hidden while the popup is up. The accept handler later sends the next
            // step to TutorialHelperUI so the matching hotspot can show.
            SingletonBehaviour<TutorialHelperUI>.Get().HideTutorialHotspots();
            SingletonBehaviour<PopupUI>.Get().ShowMessages(messages);
            // The lambda reads currentTutorialStep when the player accepts, not when it is
            // registered. In this class only this handler changes that value, so it still holds
            // the step whose messages were shown.
            SingletonBehaviour<PopupUI>.Get().SetOnAcceptListener(() =>
            {
                if (currentTutorialStep == TutorialStep.Step01_Intro)
                {
                    SingletonBehaviour<MusicPlayer>.Get().Play();
                }

                if (currentTutorialStep == TutorialStep.Step05_Newspaper)
                {
                    SingletonBehaviour<OrderLettersUI>.Get().SetNotificationEnabled(true);
                }

                if (currentTutorialStep == TutorialStep.Step10_Signed2nd)
                {
                    SingletonBehaviour<GameClock>.Get().UnPauseClock();
                    // The clock runs at scale 20 until week 1, day value 2 is reached, then at
                    // scale 5.
                    SpeedupTo(1, 2, 20, 5);
                }

                if (currentTutorialStep == TutorialStep.Step13_StartPractise)
                {
                    SingletonBehaviour<GameClock>.Get().UnPauseClock();
                }

                // This is enum arithmetic: it moves to the next declared TutorialStep value, so
                // adding or reordering steps changes the tutorial's order.
                currentTutorialStep = currentTutorialStep + 1;
                SingletonBehaviour<TutorialHelperUI>.Get().OnTutorialStep(currentTutorialStep);
            });

            // The handler is already registered at this point, so a forced accept still runs the
            // step changes and advances the step.
            if (skipText)
            {
                SingletonBehaviour<PopupUI>.Get().HackyForceAccept();
            }
        }
    }

    private void SpeedupTo(int week, int day, float scaleDuring, float scaleAfter)
    {
        StartCoroutine(SpeedupToSequence(week, day, scaleDuring, scaleAfter));
    }

    /// <summary>
    /// Sets scaleDuring, then checks once per frame until the encoded clock date reaches
    /// week*10+day, then sets scaleAfter. For SpeedupTo(1, 2, 20, 5) the target is 12: the scale
    /// stays 20 while the date encodes to 11 or less and becomes 5 at 12 or more.
    /// </summary>
    private IEnumerator SpeedupToSequence(int week, int day, float scaleDuring, float scaleAfter)
    {
        SingletonBehaviour<GameClock>.Get().TimeScale = scaleDuring;

        while (TransformDate(SingletonBehaviour<GameClock>.Get().Date) < week * 10 + day)
        {
            yield return null;
        }

        SingletonBehaviour<GameClock>.Get().TimeScale = scaleAfter;
    }

    /// <summary>
    /// Encodes a date as week*10 plus the day's enum value; for example, week 1 with day value 2
    /// gives 12. Comparing these numbers follows calendar order only while every day value is below
    /// 10.
    /// </summary>
    int TransformDate(Date date)
    {
        return date.week * 10 + (int)date.day;
    }
}
