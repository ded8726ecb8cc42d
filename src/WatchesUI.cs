/*
 * Drives the clock face and the workload timer. Update rotates the pointer by the day's progress
 * and writes the day and week label from values kept current by GameEvents handlers. ShowTime and
 * StartWorkload push an entry onto two parallel stacks, and Close pops one and restores the entry
 * beneath it, so nested callers each call Close once. SetWorkloading stops the simulation's
 * workload before optionally starting a new one, and plays the "workload" transition only when the
 * state changes. The whole widget pops on the first push and unpops when the stacks become empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WatchesUI : SingletonBehaviour<WatchesUI> {



    [ReadOnly]
    public bool currentlyWorkloading = false;
    [ReadOnly]
    public int week;
    [ReadOnly]
    public Weekday day;

    [Header("References")]
    [Space(20)]
    public GameSimulation simulation;
    public Text workloadText;
    public Text dayText;
    public Transform clockPointer;

    [Header("State")]
    public List<bool> timeRequirementStack = new List<bool>();
    public List<ProductType> productTypeStack = new List<ProductType>();

    protected override void OnEnabling()
    {

    }

    protected override void OnDestroying()
    {

    }

    protected override void OnInitialize()
    {
        gameObject.SetActive(true);

        Transition.PopStart(this);
        Transition.Unpop(this, "workload");

        SingletonBehaviour<GameEvents>.Get().onWorkloadChanged += OnWorkloadChanged;
        SingletonBehaviour<GameEvents>.Get().onDayStarted += OnDayChanged;
        SingletonBehaviour<GameEvents>.Get().onWeekStarted += OnWeekChanged;
    }
    
    void Update()
    {
        // Pointer angle is 180 minus progress times 360: progress 0 gives 180 degrees, 0.25 gives
        // 90 and 0.5 gives 0.
        clockPointer.eulerAngles = new Vector3(0, 0, 180 - SingletonBehaviour<GameClock>.Get().DayProgress * 360);

        // Week 0 shows a start label instead of a number; other weeks are converted through
        // GetDisplayWeek.
        if (week != 0)
        {
            dayText.text = Localization.GetTextOffsetted(LocalizationTag.DAY_SHORT_0, (int)day)
                + " "
                + Localization.GetValue(LocalizationUnit.WEEK_SHORT, SingletonBehaviour<GameClock>.Get().GetDisplayWeek(week));
        }
        else
        {
            dayText.text = Localization.GetTextOffsetted(LocalizationTag.DAY_SHORT_0, (int)day)
                + " "
                + Localization.GetText(LocalizationTag.WEEK_START_SMALL);
        }
    }

    private void OnWeekChanged(int week)
    {
        this.week = week;
    }

    private void OnDayChanged(Date date)
    {
        this.day = date.day;
    }

    void OnWorkloadChanged(float oldWorkload, float newWorkload)
    {
        // The workload is in seconds, so 135 gives "02:15".
        var minutes = Mathf.FloorToInt(newWorkload / 60F);
        // The "00" format is a minimum width, so more than 99 minutes prints with three digits.
        var seconds = (newWorkload - minutes * 60F).floor();
        workloadText.text = minutes.ToString("00") + ":" + seconds.ToString("00");
    }

    public void ShowTime()
    {
        // Only the first request pops the widget. Here the workload panel gets PopStart, whereas
        // StartWorkload uses PopEnd.
        if (timeRequirementStack.Count == 0)
        {
            Transition.Pop(this);
            Transition.PopStart(this, "workload");
        }

        // The new entry copies the top entry, so a nested ShowTime keeps a running workload going
        // for the same product instead of stopping it.
        timeRequirementStack.Add(timeRequirementStack.last() || false);
        productTypeStack.Add(productTypeStack.Count == 0
            ? ProductType.None
            : productTypeStack.last());

        SetWorkloading(timeRequirementStack.last(), productTypeStack.last());
    }

    public void StartWorkload(ProductType forProduct)
    {
        if (timeRequirementStack.Count == 0)
        {
            Transition.Pop(this);
            Transition.PopEnd(this, "workload");
        }

        timeRequirementStack.Add(true);
        productTypeStack.Add(forProduct);
        SetWorkloading(true, forProduct);
    }

    void SetWorkloading(bool newWorkloadingState, ProductType forProduct)
    {
        // An active workload is always stopped first. Starting while already workloading therefore
        // restarts the simulation's workload with the new product.
        if (currentlyWorkloading)
        {
            simulation.StopWorkload();
        }

        if (newWorkloadingState)
        {
            simulation.StartWorkload(forProduct);
        }

        // The transition plays only on a change. Going from true to true keeps the panel and only
        // restarts the simulation's workload.
        if (currentlyWorkloading != newWorkloadingState)
        {
            // trigger transition
            if (newWorkloadingState)
            {
                Transition.Pop(this, "workload");
            }
            else
            {
                Transition.Unpop(this, "workload");
            }
        }

        currentlyWorkloading = newWorkloadingState;
    }

    public void StopWorkload()
    {
        Close();
    }

    public void Kill()
    {
        // Closes until both stacks are empty; the final Close stops the workload and unpops the
        // widget.
        while (timeRequirementStack.Count != 0)
        {
            Close();
        }
    }

    public void Close()
    {
        // Removes the caller's entry and falls back to the one beneath. For example, [false, true]
        // becomes [false] after a Close, so the workload stops and its panel unpops while the
        // clock stays shown.
        timeRequirementStack.Pop();
        productTypeStack.Pop();

        if (timeRequirementStack.Count == 0)
        {
            SetWorkloading(false, ProductType.None);
            Transition.Unpop(this);
        }
        else
        {
            SetWorkloading(timeRequirementStack.last(), productTypeStack.last());
        }
    }
}
