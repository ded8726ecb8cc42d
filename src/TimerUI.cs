/*
 * Drives the clock and calendar display from game events and from GameClock. OnInitialize
 * subscribes to day, week and pause events and fills the short weekday and week labels. It then
 * activates and pop-starts every day and week light and pops the first day light. Each day or week
 * event unpops the previous light, pops the new one, sets the matching text fields and calls
 * Mutate on the matching beamer light. Update turns the clock pointer and writes the time of day
 * every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimerUI : SingletonBehaviour<TimerUI>
{
    [ReadOnly] public bool isPaused = false;

#pragma warning disable 0649
	[Header("References")]
    public RectTransform clockPointer;
    public Transform lightsDay;
    public Transform lightsWeek;
    public Text scenarioNameField;
    public List<Text> textFieldsWeek;
    public List<Text> textFieldsDay;
    public List<Text> textFieldsTime;
    public List<Text> textFieldsShortDays;
    public List<Text> textFieldsWeekIndicators;
    public BeamerLightMutator beamLightWeek;
    public BeamerLightMutator beamLightDay;
    public BeamerLightMutator beamLightTime;
#pragma warning restore 0649

    [Header("State")]
    [ReadOnly] public int day = -1;
    [ReadOnly] public int week = -1;

    protected override void OnDestroying() { }

    protected override void OnEnabling() { }

    protected override void OnInitialize()
    {
        SingletonBehaviour<GameEvents>.Get().onDayStarted += OnDayChanged;
        SingletonBehaviour<GameEvents>.Get().onWeekStarted += OnWeekChanged;
        SingletonBehaviour<GameEvents>.Get().onPauseChanged += OnPauseChanged;

        UpdateShortWeeks();
        UpdateShortWeekdays();
        InitializeIndicators();
    }

    void Start()
    {
        scenarioNameField.text = SingletonBehaviour<ScenarioImporter>.Get().loadedScenario.general.name;
    }

    void InitializeIndicators()
    {
        foreach(Transform d in lightsDay)
        {
            Transition.Activate(d);
            Transition.PopStart(d);
        }

        foreach (Transform w in lightsWeek)
        {
            Transition.Activate(w);
            Transition.PopStart(w);
        }

        // Every light is prepared first, then only the first day light is popped.
        Transition.Pop(lightsDay.GetChild(0));
    }

    void UpdateShortWeekdays()
    {
        // Needs at least 7 fields, one for each day offset from DAY_SHORT_0.
        for (var i = 0; i < 7; i++)
        {
            textFieldsShortDays[i].text = Localization.GetTextOffsetted(LocalizationTag.DAY_SHORT_0, i);
        }
    }

    void UpdateShortWeeks()
    {
        // Needs at least 14 fields: index 0 gets the start label, and indices 1 to 13 get the
        // display week of that index.
        textFieldsWeekIndicators[0].Localize(LocalizationTag.WEEK_START_SMALL);
        for (var i = 1; i <= 13; i++)
        {
            textFieldsWeekIndicators[i].LocalizeUppercase(LocalizationUnit.WEEK_SHORT, SingletonBehaviour<GameClock>.Get().GetDisplayWeek(i));
        }
    }

    public void OnDayChanged(Date date)
    {
        var newDay = (int)date.day;
        // Only days 0 to 6 have a light. Any other value pops no light and leaves the day text and
        // beamer unchanged, but it is still stored.
        if (this.day >= 0 && this.day < 7)
        {
            Transition.Unpop(lightsDay.GetChild(this.day));
        }

        if (newDay >= 0 && newDay < 7)
        {
            Transition.Activate(lightsDay.GetChild(newDay));
            Transition.Pop(lightsDay.GetChild(newDay));

            var text = Localization.GetTextOffsetted(LocalizationTag.DAY_0, newDay).ToUpper();
            foreach (var textField in textFieldsDay)
            {
                textField.text = text;
            }

            beamLightDay.Mutate();
        }

        this.day = newDay;
    }

    public void OnWeekChanged(int newWeek)
    {
        var startWeek = 0;
        if (this.week >= 0 && this.week < lightsWeek.childCount)
        {
            Transition.Unpop(lightsWeek.GetChild(this.week));
        }

        // Weeks past the last light pop nothing but still update the text and the beamer.
        if (newWeek < lightsWeek.childCount)
        {
            Transition.Activate(lightsWeek.GetChild(newWeek));
            Transition.Pop(lightsWeek.GetChild(newWeek));
        }

        // Week 0 shows the start label instead of a week number.
        if (newWeek == startWeek)
        {
            var text = Localization.GetText(LocalizationTag.WEEK_START_NORMAL);
            foreach (var textField in textFieldsWeek)
            {
                textField.text = text;
            }
        }
        else
        {
            var text = Localization.GetValue(LocalizationUnit.WEEK, SingletonBehaviour<GameClock>.Get().GetDisplayWeek(newWeek)).ToUpper();
            foreach (var textField in textFieldsWeek)
            {
                textField.text = text;
            }
                        
        }

        beamLightWeek.Mutate();

        this.week = newWeek;
    }

    public void OnPauseChanged(bool newPaused)
    {
        this.isPaused = newPaused;
    }

    void Update()
    {
        // Unity's bool check skips the update while no GameClock exists.
        if (SingletonBehaviour<GameClock>.Get())
        {
            // Example: DayProgress 0 sets the pointer to 180 degrees and 0.5 sets it to 0, so the
            // pointer makes one full turn per day.
            clockPointer.eulerAngles = new Vector3(0, 0, 180 - SingletonBehaviour<GameClock>.Get().DayProgress * 360);

            var time = SingletonBehaviour<GameClock>.Get().DayProgress * 24;
            var hours = time.floor();
            // Example: DayProgress 0.5625 gives 13.5 hours, shown as 13:30.
            var minutes = ((time - hours) * 60).floor();
            var text = hours.ToString("00") + ":" + minutes.ToString("00");
            foreach (var textField in textFieldsTime)
            {
                textField.text = text;
            }            
        }
    }
}
