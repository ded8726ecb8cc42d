using UnityEngine;

/// <summary>
/// Runs the simulation calendar. A day lasts dayDuration seconds of game time and has two parts:
/// onDayStarted at its start, onEveningStarted halfway and onDayEnded at its end, after which the
/// next day starts; a Monday raises onWeekStarted before its onDayStarted.
/// </summary>
public class GameClock : SingletonBehaviour<GameClock>
{
    [SerializeField] private float dayDuration = 10.0f;
    [SerializeField] private bool startsPaused = true;

    private Date date = new Date(0, Weekday.Monday);
    private float dayProgress;
    private bool dayStarted;
    private bool eveningStarted;
    private bool paused;
    private float timeScale = 1.0f;
    private int baseWeek;
    private float startRealTime;

    public Date Date { get { return date; } }

    /// <summary>
    /// From 0 at the start of the day to 1 at its end; 0.5 is the start of the evening.
    /// </summary>
    public float DayProgress { get { return dayProgress; } }

    public bool IsPaused { get { return paused; } }

    /// <summary>
    /// Scales the speed of this clock only, not Unity's Time.timeScale.
    /// </summary>
    public float TimeScale { get { return timeScale; } set { timeScale = value; } }

    protected override void OnInitialize()
    {
        paused = startsPaused;
        startRealTime = Time.realtimeSinceStartup;
    }

    protected override void OnEnabling()
    {
    }

    protected override void OnDestroying()
    {
    }

    void Update()
    {
        if (paused)
            return;

        Advance(Time.deltaTime * timeScale / dayDuration);
    }

    public bool StartsPaused()
    {
        return startsPaused;
    }

    public void SetDayDuration(float dayDuration)
    {
        this.dayDuration = dayDuration;
    }

    public void SetBaseWeek(int baseWeek)
    {
        this.baseWeek = baseWeek;
    }

    /// <summary>
    /// The week number shown to the player: weeks continue across scenarios from the base week.
    /// </summary>
    public int GetDisplayWeek(int week)
    {
        return baseWeek + week;
    }

    public int GetCurrentDisplayWeek()
    {
        return GetDisplayWeek(date.week);
    }

    public Date GetNextDay()
    {
        return Date.AddDaysToDate(date, 1);
    }

    /// <summary>
    /// Real seconds since this clock was set up, whether paused or not.
    /// </summary>
    public float GetRealTime()
    {
        return Time.realtimeSinceStartup - startRealTime;
    }

    public void PauseClock()
    {
        SetPaused(true);
    }

    public void UnPauseClock()
    {
        SetPaused(false);
    }

    /// <summary>
    /// Runs the rest of the current day at once, up to the start of the next one, paused or not.
    /// </summary>
    public void StartNextDay()
    {
        StartFirstDay();
        dayProgress = 1.0f;
        RaiseDueEvents(true);
    }

    void SetPaused(bool newPaused)
    {
        if (paused == newPaused)
            return;

        paused = newPaused;

        if (GameEvents.Get().onPauseChanged != null)
            GameEvents.Get().onPauseChanged(paused);

        if (!paused)
            StartFirstDay();
    }

    void Advance(float days)
    {
        StartFirstDay();
        dayProgress += days;
        RaiseDueEvents(false);
    }

    /// <summary>
    /// The first day's start comes when the clock is first unpaused or runs a day, even if it is
    /// paused again before the next frame, so tasks dated week 0, Monday run.
    /// </summary>
    void StartFirstDay()
    {
        if (dayStarted)
            return;

        dayStarted = true;
        StartDay();
    }

    /// <summary>
    /// A long frame can pass several day parts; each is raised in order. A handler that pauses the
    /// clock (the round end does) stops the rest until the clock runs again, unless the whole day
    /// is forced.
    /// </summary>
    void RaiseDueEvents(bool forced)
    {
        while (forced || !paused)
        {
            if (!eveningStarted && dayProgress >= 0.5f)
            {
                eveningStarted = true;
                if (GameEvents.Get().onEveningStarted != null)
                    GameEvents.Get().onEveningStarted(date);

                if (paused && !forced)
                    return;
            }

            if (dayProgress < 1.0f)
                return;

            if (GameEvents.Get().onDayEnded != null)
                GameEvents.Get().onDayEnded(date);

            dayProgress -= 1.0f;
            date = GetNextDay();
            StartDay();
            forced = false;
        }
    }

    void StartDay()
    {
        eveningStarted = false;

        if (date.day == Weekday.Monday && GameEvents.Get().onWeekStarted != null)
            GameEvents.Get().onWeekStarted(date.week);

        if (GameEvents.Get().onDayStarted != null)
            GameEvents.Get().onDayStarted(date);
    }
}
