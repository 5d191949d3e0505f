/*
 * Drives one slot-machine reel. It fills a symbol buffer with the previous result, then filler,
 * then a freshly drawn result, and each frame it scrolls a fixed ring of icon objects through that
 * buffer until the new result is in view. Symbols come either from a shuffled reel strip or from a
 * weighted random draw per cell. The strip is built in Init only when UseReelStrip is set, and
 * each included symbol fills as many cells as its odds. Init must run after Awake and before
 * StartSpin, since it sizes the buffers, sums TotalOdds and builds the strip. Callers poll
 * IsFinished, read results with GetSymbol and highlight them with AnimateIcon until ClearIcons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SFXSounds = AudioManager.AudioSFX;

public class WheelController : MonoBehaviour
{
    public int SymbolsToSpin = 50;
    public AnimationCurve SpinCurve;
    public float MinSpinTime = 1.0f;
    public float MaxSpinTime = 3.0f;
    public float MaxSpinStoppingTime = 1.0f;
    public float WheelHeight = 7f;
    public bool ShowDebugInfo = false;

    public GameObject[] Icons;

    /// <summary>
    /// Vertical spacing between neighbouring icons, set in Awake as WheelHeight split into
    /// Icons.Length - 1 gaps; e.g. height 7 and 8 icons give 1.
    /// </summary>
    private float WheelDelta = 0f;
    private SpinState MySpinState = SpinState.Idle;

    /// <summary>
    /// Symbol buffer the icons scroll through: cells below Icons.Length hold the last result, the
    /// middle cells are filler, and the Icons.Length cells from SymbolsToSpin hold the new result.
    /// </summary>
    public int[] ReelSymbols;

    /// <summary>
    /// Shuffled strip with one cell per unit of odds, filled only when UseReelStrip is set;
    /// otherwise every cell stays -1.
    /// </summary>
    private int[] ReelStrip;

    private bool HasBonus = false;

    /// <summary>
    /// Per-symbol counts of every result symbol drawn since Init; StartSpin turns them into
    /// SymbolsPercent.
    /// </summary>
    public int[] SymbolsAppearances;
    public float[] SymbolsPercent;

    private SlotMachineData MachineData;
    public Deck deck;

    /// <summary>
    /// Sum of the odds of the included symbols, which is also the strip length and the exclusive
    /// bound of each weighted draw; Init zeroes it because InitReel only adds to it.
    /// </summary>
    private int TotalOdds;

    /// <summary>
    /// SpinDistance is the full scroll of SymbolsToSpin icon steps; the constant-speed phase covers
    /// SpinStopDistance and the eased stop covers the rest.
    /// </summary>
    private float SpinDistance;
    private float SpinVelocity;
    private float SpinTotalTime;
    private float SpinStopTime;

    /// <summary>
    /// Current scroll offset in WheelHeight units, running from 0 to SpinDistance during a spin.
    /// </summary>
    private float SpinLocation;

    private float SpinStopDistance;

    /// <summary>
    /// Transforms pulsed while Animating; emptied on each spin and by ClearIcons.
    /// </summary>
    private List<Transform> WinningIcons = new List<Transform>();
    private Vector3 IconScale = new Vector3(0.33f, 0.33f, 1);

    private bool FreeSpin;

    /// <summary>
    /// Strip index of the first cell of the current result, set by GetWinningSymbols and read by
    /// GetOtherSymbols.
    /// </summary>
    private int ReelStripStart;

    private float StopTimer;

    void Awake()
    {
        WheelDelta = WheelHeight / (Icons.Length - 1);

        ReelSymbols = new int[SymbolsToSpin + Icons.Length];

        // Keeps the scene's icon scale so pulsing and resets return icons to it rather than to the
        // field's default.
        IconScale = Icons[0].transform.localScale;
    }

    public void Init(SlotMachineData machineData, float lineAnimationTime, bool hasBonus)
    {
        TotalOdds = 0;

        MachineData = machineData;

        switch (machineData.gameType)
        {
            case GameType.SlotMachine:
                SymbolsToSpin = 50;
                break;

            case GameType.PokerHand:
                SymbolsToSpin = 50;
                break;
        }

        // Rebuilt because SymbolsToSpin may differ from the value Awake sized it with.
        ReelSymbols = null;
        ReelSymbols = new int[SymbolsToSpin + Icons.Length];

        SymbolsAppearances = new int[MachineData.Symbols.Length];
        SymbolsPercent = new float[MachineData.Symbols.Length];
        HasBonus = hasBonus;

        InitReel();
        // Fills the result window so the reel shows symbols before the first spin, which starts
        // from them.
        GetWinningSymbols(SymbolsToSpin);

        // Shows the first result window, which sits at SymbolsToSpin, on icons 0 upward in order.
        for (int Index = 0; Index < Icons.Length; Index++)
        {
            SetIcon(Index, Index + SymbolsToSpin);
        }

        // Angular speed for the win pulse: four full sine cycles per lineAnimationTime, e.g. 2 s
        // gives 4π rad/s.
        Frequency = 4.0f * (2 * Mathf.PI) / lineAnimationTime;
    }


    public void StartSpin(bool isFreeSpin)
    {
        FreeSpin = isFreeSpin;

        WinningIcons.Clear();

        // Copies the window currently on screen into the buffer's first cells, so the spin starts
        // from exactly what was showing; this must happen before GetWinningSymbols overwrites the
        // window. During a free spin the free-spins symbol is shown as symbol 0.
        for (int Index = 0; Index < Icons.Length; Index++)
        {
            Icons[Index].transform.localScale = IconScale;

            int Symbol = ReelSymbols[Index + SymbolsToSpin];

            if (FreeSpin && MachineData.Symbols[Symbol].SymbolType == SlotMachineController.FREE_SPINS_SYMBOL)
            {
                Symbol = 0;
            }

            ReelSymbols[Index] = Symbol;
        }

        // Order matters: the new result sets ReelStripStart and the first result cell, which
        // GetOtherSymbols reads to place the filler.
        GetWinningSymbols(SymbolsToSpin);
        GetOtherSymbols();

        SpinDistance = SymbolsToSpin * WheelDelta;

        // Worked example: spin time 3 s and stopping time 1 s give 4 s in total; with SpinDistance
        // 50 the constant phase covers 50*3/4 = 37.5 at 12.5 units per second, leaving 12.5 for
        // the eased stop.
        SpinTotalTime = MaxSpinTime + MaxSpinStoppingTime;
        SpinStopTime = MaxSpinStoppingTime;
        SpinStopDistance = (SpinDistance * MaxSpinTime) / SpinTotalTime;

        SpinVelocity = SpinStopDistance / MaxSpinTime;

        SpinLocation = 0f;

        MySpinState = SpinState.Spinning;

        // Share of each symbol among all results drawn so far, as a percentage; e.g. counts 3 and
        // 1 give 75 and 25.
        int TotalSymbols= 0;

        for (int Index = 0; Index < SymbolsAppearances.Length;Index++)
        {
            TotalSymbols += SymbolsAppearances[Index];
        }

        for (int Index = 0; Index < SymbolsAppearances.Length; Index++)
        {
            SymbolsPercent[Index] = 100 * ((float)SymbolsAppearances[Index] / (float)TotalSymbols);
        }
    }


    void GetOtherSymbols()
    {
        if (MachineData.UseReelStrip)
        {
            // Walks backwards from the result position so the filler reads as the strip contents
            // leading up to it, its last cell next to the result.
            ReelStripStart -= SymbolsToSpin - Icons.Length;

            // A single addition may not be enough when the strip is shorter than the step; e.g.
            // TotalOdds 10, start 3 and a step of 42 give -39, which is lifted to 1.
            while (ReelStripStart < 0)
            {
                ReelStripStart += TotalOdds;
            }

            int Location = ReelStripStart;

            for (int Index = Icons.Length; Index < SymbolsToSpin; Index++)
            {
                ReelSymbols[Index] = GetSymbolFromReel(Location);
                Location++;
                if (Location >= TotalOdds)
                {
                    Location = 0;
                }
            }
        }
        else
        {
            // Fills from the result backwards, so each filler cell is compared with the cell after
            // it, starting with the first result symbol; the old result in the lowest cells is not
            // compared.
            int PrevSymbol = ReelSymbols[SymbolsToSpin];

            for (int Index = SymbolsToSpin - 1; Index >= Icons.Length; Index--)
            {
                int Symbol = GetSymbolByOdds();

                if (!MachineData.AllowDuplicates)
                {
                    while (Symbol == PrevSymbol)
                    {
                        Symbol = GetSymbolByOdds();
                    }
                }
                PrevSymbol = Symbol;
                ReelSymbols[Index] = Symbol;
            }
        }
    }


    public void DebugSetWinningSymbols()
    {
        GetWinningSymbols(SymbolsToSpin);
    }

    private void GetWinningSymbols(int start)
    {
        if (MachineData.UseReelStrip)
        {
            // A fresh random strip position per spin; consecutive cells from it form the window,
            // wrapping at TotalOdds.
            ReelStripStart = UnityEngine.Random.Range(0, TotalOdds);

            int Location = ReelStripStart;

            for (int Index = start; Index < start + Icons.Length; Index++)
            {
                ReelSymbols[Index] = GetSymbolFromReel(Location);
                Location++;
                if (Location >= TotalOdds)
                {
                    Location = 0;
                }
                SymbolsAppearances[ReelSymbols[Index]]++;
            }
        }
        else
        {
            // -1 matches no symbol, so the first draw of the window is always kept.
            int PrevSymbol = -1;

            for (int index = start; index < start + Icons.Length; index++)
            {
                int symbol = GetSymbolByOdds();

                if (!MachineData.AllowDuplicates)
                {
                    while (symbol == PrevSymbol)
                    {
                        symbol = GetSymbolByOdds();
                    }
                }
                PrevSymbol = symbol;
                ReelSymbols[index] = symbol;
                SymbolsAppearances[ReelSymbols[index]]++;
            }
        }
    }

    /// <summary>
    /// Returns the strip cell as stored, except that the free-spins symbol reads as symbol 0 during
    /// a free spin.
    /// </summary>
    int GetSymbolFromReel(int location)
    {
        int Symbol = ReelStrip[location];

        if (FreeSpin && MachineData.Symbols[Symbol].SymbolType == SlotMachineController.FREE_SPINS_SYMBOL)
        {
            Symbol = 0;
        }
        return Symbol;
    }


    int GetSymbolByOdds()
    {
        // Weighted pick: subtract each symbol's odds until the draw goes negative; e.g. odds 5,3,2
        // and a draw of 6 gives symbol 1. Falls back to symbol 0 if nothing matches. Bonus
        // symbols take part only as they do in TotalOdds.
        int random = UnityEngine.Random.Range(0, TotalOdds);
        int Symbol = 0;

        for (int index = 0; index < MachineData.Symbols.Length; index++)
        {
            if (!HasBonus && MachineData.Symbols[index].SymbolType == SlotMachineController.BONUS_SYMBOL)
            {
                continue;
            }
            random -= MachineData.Symbols[index].Odds;
            if (random < 0)
            {
                Symbol = index;
                break;
            }
        }

        // Applied after the draw, so free-spins draws become symbol 0 rather than being redrawn.
        if (FreeSpin && MachineData.Symbols[Symbol].SymbolType == SlotMachineController.FREE_SPINS_SYMBOL)
        {
            Symbol = 0;
        }

        return Symbol;
    }

    /// <summary>
    /// True only in Stopped; Animating counts as not finished, while ClearIcons sets the state back
    /// to Stopped.
    /// </summary>
    public bool IsFinished()
    {
        return MySpinState == SpinState.Stopped;
    }

    void Update()
    {
        switch (MySpinState)
        {
            case SpinState.Spinning:

                // Constant-speed phase; an overshoot is clamped to the stop distance, and the
                // eased stop starts from there.
                if (SpinLocation < SpinStopDistance)
                {
                    SpinLocation += SpinVelocity * Time.deltaTime;
                    if (SpinLocation >= SpinStopDistance)
                    {
                        SpinLocation = SpinStopDistance;
                        MySpinState = SpinState.Stopping;
                        StopTimer = 0;
                    }

                    SetIconLocations();
                }
                break;

            case SpinState.Stopping:

                if (StopTimer < SpinStopTime)
                {
                    StopTimer += Time.deltaTime;
                    // SpinCurve maps normalized stop time to the fraction of the remaining
                    // distance covered.
                    float AnimationPercentage = SpinCurve.Evaluate(StopTimer / SpinStopTime);


                    if (StopTimer >= SpinStopTime)
                    {
                        StopTimer = SpinStopTime;
                        MySpinState = SpinState.Stopped;

                        AudioManager.Instance.PlaySFXOneShot((int)SFXSounds.SFX_STOP);

                        // Forced to 1 so the reel lands exactly on SpinDistance, i.e. wheel index
                        // SymbolsToSpin, which shows the new result window.
                        AnimationPercentage = 1.0f;
                    }

                    SpinLocation = SpinStopDistance + ((SpinDistance - SpinStopDistance) * AnimationPercentage);

                    SetIconLocations();
                }
                break;

            case SpinState.Stopped:
                break;

            case SpinState.Animating:

                // All icons share one Angle, so they pulse in step, scaling between 0.85 and 1.15
                // of their base size.
                for (int index = 0; index < WinningIcons.Count;index++)
                {
                    float ScaleFactor = 1.0f + Increase * Mathf.Sin(Angle);
                    WinningIcons[index].localScale = IconScale * ScaleFactor;
                }

                Angle += Frequency * Time.deltaTime;

                break;
        }
    }

    /// <summary>
    /// Last wheel index whose sprites were assigned; sprites are reassigned only when the index
    /// changes.
    /// </summary>
    private int PrevWheelIndex = 0;

    void SetIconLocations()
    {
        // Equals SpinLocation / WheelDelta rounded down, the first buffer cell in view.
        int WheelIndex = Mathf.FloorToInt(((float)SymbolsToSpin * SpinLocation) / (float)SpinDistance);

        if (PrevWheelIndex != WheelIndex)
        {
            if (ShowDebugInfo)
            {
                Debug.Log("SL = " + SpinLocation.ToString("n2") + " WL = " + WheelIndex);
            }
            
            // Icons wrap as they scroll, so the object in slot index is Icons[(index + Change) %
            // Icons.Length]; e.g. with 8 icons at wheel index 10, the lowest slot holds icon 2.
            int Change = WheelIndex % Icons.Length;

            for (int index = 0; index < Icons.Length; index++)
            {
                int CurrentIcon = (index + Change) % Icons.Length;

                int Location = WheelIndex + index;

                while (Location >= ReelSymbols.Length)
                {
                    Location -= ReelSymbols.Length;
                }

                SetIcon(CurrentIcon, Location);
            }
            PrevWheelIndex = WheelIndex;
        }

        // Positive remainder of the scroll over one full cycle of Icons.Length slots (WheelHeight
        // + WheelDelta). Each icon moves down by it and, once more than half a slot below zero,
        // moves to the top; e.g. with spacing 1 an icon at -0.7 goes to 7.3.
        float offset = nfmod(SpinLocation, WheelHeight + WheelDelta);

        for (int index = 0; index < Icons.Length; index++)
        {
            Vector3 position = Icons[index].transform.localPosition;
            position.y = (WheelDelta * index) - offset;

            while (position.y < (WheelDelta / -2))
            {
                position.y += (WheelHeight + WheelDelta);
            }
            Icons[index].transform.localPosition = position;
        }
    }

    /// <summary>
    /// Floor-based modulo that stays non-negative for positive b; e.g. nfmod(-1, 8) is 7, where the
    /// % operator gives -1.
    /// </summary>
    float nfmod(float a, float b)
    {
        return a - b * Mathf.Floor(a / b);
    }

    void SetIcon(int index, int symbolIndex)
    {
        // Out-of-range icon or buffer indices fall back to 0 rather than throwing.
        if (index < 0 || index >= Icons.Length)
        {
            index = 0;
        }

        if (symbolIndex < 0 || symbolIndex >= ReelSymbols.Length)
        {
            symbolIndex = 0;
        }

        if (ShowDebugInfo)
        {
            Debug.Log("IC = " + index + " SI = " + symbolIndex + " S = " + ReelSymbols[symbolIndex]);
        }
        Icons[index].GetComponent<SpriteRenderer>().sprite = MachineData.Symbols[ReelSymbols[symbolIndex]].Icon;
    }

    public int GetSymbol(int location)
    {
        // Only locations 0 to 2 are accepted; the cell is counted four back from the buffer's end,
        // so location 0 reads ReelSymbols.Length - 4.
        if (location < 0 || location >= 3)
        {
            return -1;
        }
        int WheelLocation = ReelSymbols.Length - 4 + location;
        return ReelSymbols[WheelLocation];
    }

    public void ClearIcons()
    {
        for (int Index = 0; Index < Icons.Length; Index++)
        {
            Icons[Index].transform.localScale = IconScale;
        }

        MySpinState = SpinState.Stopped;
        WinningIcons.Clear();
        Angle = 0;
    }

    float Angle = 0;
    float Frequency = 4.0f;
    float Increase = 0.15f;

    public void AnimateIcon(int location)
    {
        MySpinState = SpinState.Animating;

        // The state becomes Animating even when location is rejected; an accepted location pulses
        // the icon one above it, Icons[location + 1].
        if (location < 0 || location > 3)
        {
            return;
        }
        WinningIcons.Add(Icons[location + 1].transform);
    }

    enum SpinState
    {
        Idle,
        Spinning,
        Stopping,
        Stopped,
        Animating
    }

    /// <summary>
    /// Sums the odds of included symbols into TotalOdds. When UseReelStrip is set, it also scatters
    /// each included symbol over as many random strip cells as its odds, so the strip ends with
    /// exactly TotalOdds filled cells.
    /// </summary>
    private void InitReel()
    {
        for (int Index = 0; Index < MachineData.Symbols.Length; Index++)
        {
            if (HasBonus || MachineData.Symbols[Index].SymbolType != SlotMachineController.BONUS_SYMBOL)
            {
                TotalOdds += MachineData.Symbols[Index].Odds;
            }
        }

        ReelStrip = new int[TotalOdds];

        for (int index = 0; index < TotalOdds; index++)
        {
            ReelStrip[index] = -1;
        }

        if (MachineData.UseReelStrip)
        {
            int RemainingOdds = TotalOdds;

            var SetList = new List<SlotMachineData.SymbolInfo>();

            for (int index = 0; index < MachineData.Symbols.Length; index++)
            {
                SetList.Add(MachineData.Symbols[index]);
            }

            // Orders by odds, highest first, so the most common symbols are placed while the strip
            // is emptiest.
            SetList.Sort((x, y) => x.Odds >= y.Odds ? x.Odds <= y.Odds ? 0 : -1 : 1);

            for (int SymbolIndex = 0; SymbolIndex < SetList.Count; SymbolIndex++)
            {
                if (HasBonus || SetList[SymbolIndex].SymbolType != SlotMachineController.BONUS_SYMBOL) {
                    int LoopCount = 0;
                    int MaxOdds = SetList[SymbolIndex].Odds;
                    int Counter = 0;

                    int Symbol = 0;

                    // Finds the symbol's index by reference identity, since the sorted list no
                    // longer matches the original order; with no match it stays 0.
                    for (int index = 0; index < MachineData.Symbols.Length; index++)
                    {
                        if ((object)SetList[SymbolIndex] == (object)MachineData.Symbols[index])
                        {
                            Symbol = index;
                        }
                    }

                    // LoopCount is shared by all cells of this symbol. The first TotalOdds probes
                    // are random; later ones step forward one cell at a time with wraparound, so
                    // every empty cell is eventually reached.
                    while (Counter < MaxOdds)
                    {
                        bool AdvanceCounter = false;
                        int Location = UnityEngine.Random.Range(0, TotalOdds);
                        while (!AdvanceCounter)
                        {
                            if (ReelStrip[Location] == -1)
                            {
                                bool DuplicateFound = false;

                                // Rejects a cell whose neighbour on either side, with wraparound,
                                // already holds this symbol, until a full scan has found none.
                                if (!MachineData.AllowDuplicates && LoopCount <= TotalOdds * 2)
                                {
                                    int NewLocation = Location + 1;

                                    if (NewLocation >= TotalOdds)
                                    {
                                        NewLocation = 0;
                                    }

                                    if (ReelStrip[NewLocation] == Symbol)
                                    {
                                        DuplicateFound = true;
                                    }

                                    NewLocation = Location - 1;

                                    if (NewLocation < 0)
                                    {
                                        NewLocation = TotalOdds - 1;
                                    }

                                    if (ReelStrip[NewLocation] == Symbol)
                                    {
                                        DuplicateFound = true;
                                    }
                                }
                                if (!DuplicateFound)
                                {
                                    Counter++;
                                    RemainingOdds--;
                                    AdvanceCounter = true;
                                    ReelStrip[Location] = Symbol;
                                }
                            }
                            if (LoopCount < TotalOdds)
                            {
                                Location = UnityEngine.Random.Range(0, TotalOdds);
                            }
                            else
                            {
                                Location++;
                                if (Location >= TotalOdds)
                                {
                                    Location = 0;
                                }
                            }
                            LoopCount++;

                            // Past a full scan no cell fits the non-duplicate rule, so the rule is
                            // dropped for the rest of this symbol and the next empty cell is taken.
                            if (LoopCount > TotalOdds * 2)
                            {
                                Debug.Log("WTF");
                            }
                        }
                    }
                }
            }
        }
        Debug.Log("Wheel Initialized");
    }
}
