/*
 * Runs one slot machine screen as a per-frame state machine. A spin takes the total bet and starts
 * the wheels, then Update waits until every wheel reports finished. It then scores the visible
 * symbols along the active pay lines, credits the win and steps through line highlights, big or
 * huge win animations, free spin rounds and the level-up popup. MySlotMachineState decides which
 * branch of Update runs, and GotoNextSpinStateAfterAnim picks what follows once a spin's
 * animations end. Per-line results live in MyWinningLines, which GetPayout writes and the
 * animation code reads, while balance, bet, lines and level live on GlobalVars.Instance.Player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SlotMachineController : MonoBehaviour
{
    public MenuController MenuSystem = null;
    public Button[] ButtonsToDisable = null;
    /// <summary>
    /// Win thresholds are multiples of the total bet (bet × lines). With bet 10 on 9 lines (total
    /// 90), a payout above 270 plays the big win animation and one above 1260 plays the huge one;
    /// the comparisons are strict, so exactly 270 plays neither.
    /// </summary>
    ulong BigWinAnimTrigger = 3;
    ulong HugeWinAnimTrigger = 14;

    public Machines MachinesObject = null;

    SlotMachineData MachineData = null;
    public WheelController[] SlotWheels = null;
    public float AllLinesAnimationTime = 2f;
    public float LineAnimationTime = 1f;
    public WinLineController WinLines = null;
    public VIPLevelController LevelSystem = null;
    public int NumBetLines = 9;

    public Text BetText = null;
    public Text LinesText = null;
    public Text TotalBetText = null;
    public Text LastWinText = null;

    public GameObject GameAnimations = null;
    public GameObject FreeSpinsAnim = null;
    public float FreeSpinsAnimTime = 0f;
    public GameObject BigWinAnim = null;
    public float BigWinAnimTime = 0f;
    public GameObject HugeWinAnim = null;
    public float HugeWinAnimTime = 0f;
    float RewardAnimTimer = 0f;

    public GameObject GameOverlays = null;
    public GameObject FreeSpinResultsScreen = null;
    public GameObject LevelUpScreen = null;
    public GameObject PrizeClaimScreen = null;
    public ChipFly WinningChipAnim = null;

    public bool AutoSpin = false;

    /// <summary>
    /// Result of one pay line after a spin. Payout is the line's multiplier before the bet is
    /// applied, and each Icons flag marks a wheel whose symbol on that line is part of the win, so
    /// only those icons get animated.
    /// </summary>
    public class WinningLines
    {
        public ulong Payout = 0; // Holds payout for the line
        public bool[] Icons = null;
        public WinningLines()
        {
            Icons = new bool[5] { false, false, false, false, false };
        }
        /// <summary>
        /// Spin calls this for every line before the wheels start, so flags from an earlier spin
        /// never show on a line that no longer wins or is no longer bet.
        /// </summary>
        public void Clear() {
            Payout = 0;
            for (int i=0; i<5; ++i) {
                Icons[i] = false;
            }
        }
    };

    public enum SlotMachineState {
        Idle,
        Spinning,
        Stopped,
        Evaluating,
        AnimateAllLines,
        AnimateEachLine,
        FreeSpinsAnim,
        FreeSpinsResults,
        LevelUp,
        BigWinAnim,
        HugeWinAnim
    };

	/// <summary>
	/// Each row is one pay line and each column one wheel; the value is the row position passed to
	/// that wheel's GetSymbol and AnimateIcon, so row 3 reads positions 2,1,0,1,2 from wheels 0 to
	/// 4. Rows are scored in order, so betting 3 lines scores rows 0 to 2 only.
	/// </summary>
	int[,] PayoutLines = new int[9,5] {
		{1,1,1,1,1}, // all middle
		{2,2,2,2,2}, // all top
		{0,0,0,0,0}, // all bottom
		{2,1,0,1,2}, // the 'w' shape at top
		{0,1,2,1,0}, // the 'M' from bottom
		{2,2,1,0,0}, // step shape that ends at bottom
		{0,0,1,2,2}, // step shape starting at bottom
		{1,2,1,0,1}, // A
		{1,0,1,2,1}, // V
	};
    // not used
	int[,] PayoutLines2 = new int[9,5] {
		{4,4,4,4,4}, // all middle
		{0,0,0,0,0}, // all top
		{3,3,3,3,3}, // all bottom
		{3,4,0,4,3}, // the 'w' shape at top
		{0,4,3,4,0}, // the 'M' from bottom
		{3,3,4,0,0}, // step shape that ends at bottom
		{0,0,4,3,3}, // step shape starting at bottom
		{4,0,4,3,4}, // A
		{4,3,4,0,4}, // V
	};

	int PAYING_ICONS_ON_WHEEL = 3; // Top 3 of 5 icons on wheel are used to determine winning lines

	public static int FREE_SPINS_SYMBOL = 10;
    public static int WILD_SYMBOL = 20;
    public static int BONUS_SYMBOL = 30;

	int FreeSpinsState = 0; // 0:Off, 1:Trigger, 2:Active
	/// <summary>
	/// FreeSpinsEarned is kept for the animation and results screen while FreeSpinsLeft counts
	/// down; FreeSpinTotal sums the payouts of the free spins only.
	/// </summary>
	int FreeSpinsLeft = 0;
	int FreeSpinsEarned = 0;
	ulong FreeSpinTotal = 0;

	SlotMachineState MySlotMachineState = SlotMachineState.Idle;
	/// <summary>
	/// Sized in Awake from NumBetLines, one entry per pay line index; GetPayout fills the entries
	/// and AnimateAllLines and the AnimateEachLine branch of Update read them.
	/// </summary>
	WinningLines[] MyWinningLines = null;

    // to stop all inputs while on fire tv
    public bool HACK_FOR_FIRETV_NAVIGATION = false;

    void Awake ()
    {
        MyWinningLines = new WinningLines[NumBetLines];
        for (int i=0;i<MyWinningLines.Length;++i) {
            MyWinningLines[i] = new WinningLines();
        }
		DebugSimulator.SetActive(false);

        // The HUD starts hidden here and OnEnable shows it again, so it is visible only while this
        // component is enabled.
        ShowHud(false);
        ClearOverlays();
        ClearAnimations();
    }

    void OnEnable ()
    {
        // Each subscription is matched by one in OnDisable, so toggling the machine screen does
        // not add the handlers to the shared Player twice.
        GlobalVars.Instance.Player.OnBetChanged += OnBetChanged;
        GlobalVars.Instance.Player.OnLinesChanged += OnLinesChanged;
        GlobalVars.Instance.Player.OnLastWinChanged += OnLastWinChanged;

		ShowHud(true);
        ClearOverlays();
        ClearAnimations();
    }

    void OnDisable ()
    {
        GlobalVars.Instance.Player.OnBetChanged -= OnBetChanged;
        GlobalVars.Instance.Player.OnLinesChanged -= OnLinesChanged;
        GlobalVars.Instance.Player.OnLastWinChanged -= OnLastWinChanged;

        ShowHud(false);
        ClearWinLineAnims();
        for (int i=0;i<NumBetLines;++i) {
            MyWinningLines[i].Clear();
        }
        ClearOverlays();
        ClearAnimations();

        // Disabling drops whatever spin step was running and stops auto spin, so the next enable
        // starts from Idle.
        MySlotMachineState = SlotMachineState.Idle;
        AutoSpin = false;
    }

    public void InitSlotMachine(int machineNumber)
    {
        // machineNumber indexes MachinesObject.MachinesData. The wheels get the machine data
        // first, and only the last wheel receives true as the third Init argument. The bet is then
        // reset to the maximum for the player's level and the lines to the machine's MaxLine, so
        // every machine opens at max bet on all lines.
        MachineData = MachinesObject.MachinesData[machineNumber];
        GlobalVars.Instance.gameType = MachineData.gameType;

        for ( int i=0; i<SlotWheels.Length; ++i)
        {
            SlotWheels[i].Init(MachineData, LineAnimationTime, (i == SlotWheels.Length - 1));
        }

        GlobalVars.Instance.Player.Bet = GetMaxBet(GlobalVars.Instance.Player.Level);
        NumBetLines = MachineData.MaxLine;
        GlobalVars.Instance.Player.Lines = (ulong)NumBetLines;
        GlobalVars.Instance.Player.ExperienceTarget = GetExperienceTarget(GlobalVars.Instance.Player.Level);

        GlobalVars.Instance.Player.SelectedMachine = machineNumber;

        // Called directly so the last-win text shows the stored value as soon as the machine
        // opens.
        OnLastWinChanged(GlobalVars.Instance.Player.LastWin);

    }

    void EnableButtons (bool enable)
    {
        // The flag is the inverse of enable, so it is true exactly while the buttons are locked.
        HACK_FOR_FIRETV_NAVIGATION = !enable;

        for ( int i=0; i<ButtonsToDisable.Length; ++i)
        {
            ButtonsToDisable[i].interactable = enable;
        }
    }

    public void ShowHud (bool show)
    {
        if (GameOverlays != null) {
            GameOverlays.SetActive(show);
        }
    }

    void ClearOverlays ()
    {
        if (FreeSpinResultsScreen != null) {
            FreeSpinResultsScreen.SetActive(false);
        }
        if (LevelUpScreen != null) {
            LevelUpScreen.SetActive(false);
        }
        if (PrizeClaimScreen != null) {
            PrizeClaimScreen.SetActive(false);
        }
    }
    void ClearAnimations()
    {
        if (GameAnimations != null) {
            GameAnimations.SetActive(false);
        }
        if (FreeSpinsAnim != null) {
            FreeSpinsAnim.SetActive(false);
        }
        if (BigWinAnim != null) {
            BigWinAnim.SetActive(false);
        }
        if (HugeWinAnim != null) {
            HugeWinAnim.SetActive(false);
        }
    }

    void ClearWinLineAnims ()
    {
        WinLines.ClearLines();
        for ( int i=0; i<SlotWheels.Length; ++i)
        {
            SlotWheels[i].ClearIcons();
        }
    }

    void Update ()
    {
		// The first unfinished wheel ends the check, so evaluation starts only on the frame when
		// every wheel is finished.
		if (MySlotMachineState == SlotMachineState.Spinning)
		{
			bool stopped = true;
			for ( int i=0; i<SlotWheels.Length; ++i)
			{
				if ( ! SlotWheels[i].IsFinished() ) {
					stopped = false;
					break;
				}
			}
			if ( stopped ) {
				MySlotMachineState = SlotMachineState.Evaluating;
			}
		}
		else if (MySlotMachineState == SlotMachineState.Evaluating)
		{
			// Check wins - setup anim array of winning lines to show
			ulong payout = CheckWins(GlobalVars.Instance.Player.Bet, GlobalVars.Instance.Player.Lines);
			// The win is credited before any animation plays. Evaluating lasts a single frame
			// because AnimateAllLines below switches the state away.
			GlobalVars.Instance.Player.LastWin = payout;
			GlobalVars.Instance.Player.Chips += payout;
            GlobalVars.Instance.ChipsWonPerSession += payout;
            GlobalVars.Instance.CheckSpinsAndSave();

			// This must follow CheckWins because it reads the Payout and Icons values CheckWins
			// just wrote. It also sets AllLinesTimer, which the no-win branch below halves and a
			// reward animation leaves paused.
			AnimateAllLines();

			// Check if free spins scatter symbol appeared n times
			int FreeSpinScatterCount = CheckScatter();

			// DebugWins 1 forces a free spins trigger, and 2 or 3 force a payout of 9 or 15 times
			// the total bet. Chips were already credited above, so the forced payout only feeds
			// the free spin total and the animation choice below.
			if (DebugWins > 0)
			{
				ulong totalBet = GlobalVars.Instance.Player.Bet * GlobalVars.Instance.Player.Lines;

				if (DebugWins == 1) {
					FreeSpinScatterCount = 3;  // to trigger free spins
				} else if (DebugWins == 2) {
					payout = totalBet * 9;
				} else if (DebugWins == 3) {
					payout = totalBet * 15;
				}
			}

			if (FreeSpinsState == 0)
			{
				// A trigger starts only from state 0, so scatters seen during an active free spin
				// round add no spins. Scatters are counted over all three visible rows, so six
				// across the wheels would give 5 × 4 = 20 spins.
				if (FreeSpinScatterCount >= 3)
				{
					// State 1 waits until the line animation ends; GotoNextSpinStateAfterAnim then
					// plays the free spins animation.
					FreeSpinsState = 1;
					FreeSpinsEarned = 5 * (FreeSpinScatterCount-2); // 3=5, 4=10, 5=15
					FreeSpinsLeft = FreeSpinsEarned;
					FreeSpinTotal = 0;
				}
			}
			else if (FreeSpinsState == 2)
			{
				// During an active round every spin's payout is added, zero included, so the
				// results screen shows the whole round's total.
				FreeSpinTotal += payout;
			}

			// Play appropriate animation
			if (payout == 0) {
				// With no win, the wait set by AnimateAllLines is halved, e.g. 2 seconds becomes
				// 1.
				AllLinesTimer /= 2f;
			} else {
                ulong totalBet = GlobalVars.Instance.Player.Bet * GlobalVars.Instance.Player.Lines;

				// Either reward animation moves the state to HugeWinAnim or BigWinAnim, replacing
				// AnimateAllLines until RewardAnimTimer runs out. AllLinesTimer is only
				// decremented in the AnimateAllLines branch, so it resumes afterwards.
				if (payout > totalBet * HugeWinAnimTrigger) {
					ShowHugeWinAnim();
				} else if (payout > totalBet * BigWinAnimTrigger) {
					ShowBigWinAnim();
				} else {
                    AudioManager.Instance.PlaySFXOneShot(AudioManager.AudioSFX.Spin2);
                    AudioManager.Instance.PlaySFXOneShot(AudioManager.AudioSFX.Spin3);
				}

                // Also set amount of chips that fly happened
                ulong chipAmount = (100 * payout) / (totalBet * 14);
				// The chip count scales with the payout: 7 times the total bet gives (100 × 7) /
				// 14 = 50 chips. The count is capped at 150 and raised to at least 10, so a win of
				// 1 times the total bet (100 / 14 = 7) still launches 10.
				if (chipAmount > 150) {
					chipAmount = 150;
                }
                WinningChipAnim.Launch(false, System.Math.Max(10, (int)chipAmount));
			}
		}
        else if (MySlotMachineState == SlotMachineState.AnimateAllLines)
        {
            // The highlights of all winning lines stay up until this runs out;
            // GotoNextSpinStateAfterAnim then decides the next step.
            AllLinesTimer -= Time.deltaTime;
            if (AllLinesTimer <= 0f)
            {
                ClearWinLineAnims();
                GotoNextSpinStateAfterAnim();
            }
        }
        else if (MySlotMachineState == SlotMachineState.AnimateEachLine)
        {
            LineTimer -= Time.deltaTime;
            if (LineTimer <= 0f)
            {
                ClearWinLineAnims();
                for (int i=0; i<MyWinningLines.Length; ++i)
                {
                    CurrentLine ++;
                    if (CurrentLine >= MyWinningLines.Length)
                    {
                        CurrentLine = -1; // done animating, will jump to next state on next update
                        break;
                    }
                    if (MyWinningLines[CurrentLine].Payout > 0)
                    {
                        WinLines.ShowBetLine(CurrentLine);
                        for (int j=0; j<MyWinningLines[CurrentLine].Icons.Length; ++j)
                        {
                            if (MyWinningLines[CurrentLine].Icons[j]) {
                                SlotWheels[j].AnimateIcon(PayoutLines[CurrentLine,j]);
                            }
                        }
                        break;
                    }
                }
                LineTimer = LineAnimationTime;
            }
        }
        else if (MySlotMachineState == SlotMachineState.HugeWinAnim)
        {
            // After the animation's time, the state returns to AnimateAllLines with AllLinesTimer
            // where it was left, so the line highlights finish their own countdown. The BigWinAnim
            // branch below works the same way.
            RewardAnimTimer -= Time.deltaTime;
            if (RewardAnimTimer <= 0f)
            {
                MySlotMachineState = SlotMachineState.AnimateAllLines;
                ClearAnimations();
            }
        }
        else if (MySlotMachineState == SlotMachineState.BigWinAnim)
        {
            RewardAnimTimer -= Time.deltaTime;
            if (RewardAnimTimer <= 0f)
            {
                MySlotMachineState = SlotMachineState.AnimateAllLines;
                ClearAnimations();
            }
        }
        else if (MySlotMachineState == SlotMachineState.FreeSpinsAnim)
        {
            // AllLinesTimer 0 makes the next frame's AnimateAllLines branch call
            // GotoNextSpinStateAfterAnim at once, and FreeSpinsState 2 makes that call start the
            // first free spin.
            RewardAnimTimer -= Time.deltaTime;
            if (RewardAnimTimer <= 0f)
            {
                MySlotMachineState = SlotMachineState.AnimateAllLines;
                ClearAnimations();
                AllLinesTimer = 0;
                FreeSpinsState = 2;
            }
        }
        else if (MySlotMachineState == SlotMachineState.FreeSpinsResults)
        {
            // waiting for button click
        }
    }

    #region Button Methods

    /// <summary>
    /// Goes through SpinPressed, so the same chip check and state check apply to a max bet spin.
    /// </summary>
    public void MaxBetPressed ()
    {
        GlobalVars.Instance.Player.Bet = GetMaxBet(GlobalVars.Instance.Player.Level);
        GlobalVars.Instance.Player.Lines = (ulong)NumBetLines;
        SpinPressed();
    }

    public void SpinPressed ()
    {
        // Presses are ignored while free spins remain; GotoNextSpinStateAfterAnim starts free
        // spins itself, and they cost no chips.
        if (FreeSpinsLeft > 0) 
            return;

		// A new spin is allowed only from Idle or while winning lines are cycling one by one, so
		// presses during spinning, evaluation, animations or popups do nothing.
		if (MySlotMachineState == SlotMachineState.Idle || MySlotMachineState == SlotMachineState.AnimateEachLine)
		{
			// Check they have enough chips to play
			ulong totalBet = GlobalVars.Instance.Player.Bet * GlobalVars.Instance.Player.Lines;
			if (GlobalVars.Instance.Player.Chips >= totalBet) {
				// Bet 10 on 9 lines needs 90 chips; with 89, the out-of-chips screen shows instead
				// and auto spin stops. On success, experience grows by the total bet, and the
				// level-up result is stored and shown only after this spin's animations.
				GlobalVars.Instance.Player.Chips -= totalBet;
				// Spin Wheels
				Spin(false);
				// Check if they leveled up
				PlayerLeveledUp = AddXP(totalBet);
                GoogleAnalyticsController.reportSpinEvent(totalBet);
                GlobalVars.Instance.ChipsUsedPerSession += totalBet;
                GlobalVars.Instance.HACKDONOTREPORT0NOGAMEPLAY = false;
            } else {
				if (GlobalVars.Instance.PromoOOC.PromoOn == 1) {
					GlobalVars.Instance.CurrentPromo = GlobalVars.PromoType.OutOfChips;
					GlobalVars.Instance.GoToThanks = true;
					MenuSystem.ShowOutOfChipsPromo();
				} else {
					MenuSystem.ShowOutOfChips();
				}
				AutoSpin = false;
                EnableButtons(true);
            }
		}
    }

    #endregion

	/// <summary>
	/// Used for both paid and free spins; the freeSpin flag only goes on to the wheels. The buttons
	/// stay locked until GotoNextSpinStateAfterAnim, CloseLevelUp or the out-of-chips path unlocks
	/// them.
	/// </summary>
	private void Spin (bool freeSpin)
	{
        EnableButtons(false);

        AudioManager.Instance.PlaySFXOneShot(AudioManager.AudioSFX.Spin1);
        AudioManager.Instance.ResumeMusic();

        GlobalVars.Instance.Player.Spins++;
        GlobalVars.Instance.SpinsPerSession++;

        ClearWinLineAnims();
        for (int i=0;i<NumBetLines;++i) {
            MyWinningLines[i].Clear();
        }

		// Start Wheels
		for ( int i=0; i<SlotWheels.Length; ++i)
		{
			SlotWheels[i].StartSpin(freeSpin);
		}
		MySlotMachineState = SlotMachineState.Spinning;
	}

	/// <summary>
	/// Reaching the target raises the level by one only, however far past it the experience goes.
	/// For example, a target of 1000 with experience 950 and a total bet of 90 gives 1040 and one
	/// level. ShowLevelUp resets experience to 0.
	/// </summary>
	bool AddXP (ulong bet)
	{
		GlobalVars.Instance.Player.Experience += bet;
        if (GlobalVars.Instance.LEVELUPDEBUG || GlobalVars.Instance.Player.Experience >= GlobalVars.Instance.Player.ExperienceTarget) {
			GlobalVars.Instance.Player.Level++;
            GoogleAnalyticsController.reportLevelUpEvent();
            return true;
		}
		return false;
	}

	public int GetFreeSpinsLeft ()
	{
		return FreeSpinsLeft;
	}

	#region Bet Methods
	
	/// <summary>
	/// The bet step is chosen by LevelSystem from the player's level; this method only stores the
	/// result.
	/// </summary>
	public void BetIncrease ()
	{
        GlobalVars.Instance.Player.Bet = LevelSystem.GetNextBet(GlobalVars.Instance.Player.Level);
	}

	public void BetDecrease ()
	{
        GlobalVars.Instance.Player.Bet = LevelSystem.GetPrevBet(GlobalVars.Instance.Player.Level);
	}

	/// <summary>
	/// The total shown is bet times current lines, e.g. 20 × 9 = 180.
	/// </summary>
	void OnBetChanged (ulong bet)
	{
		BetText.text = bet.ToString();
		TotalBetText.text = (bet * GlobalVars.Instance.Player.Lines).ToString();
	}

	#endregion
	
	#region Line Methods

	/// <summary>
	/// Wraps around: at NumBetLines the next press goes to 1, and LinesDecrease goes from 1 back to
	/// NumBetLines.
	/// </summary>
	public void LinesIncrease()
	{
        int lines = (int)GlobalVars.Instance.Player.Lines;
		lines++;
        if (lines > NumBetLines) {
			lines = 1;
		}
        GlobalVars.Instance.Player.Lines = (ulong)lines;
	}
	public void LinesDecrease ()
	{
        int lines = (int)GlobalVars.Instance.Player.Lines;
        lines--;
		if (lines < 1) {
            lines = NumBetLines;
		}
        GlobalVars.Instance.Player.Lines = (ulong)lines;
	}

	void OnLinesChanged (ulong lines)
	{
		LinesText.text = lines.ToString();
		TotalBetText.text = (lines * GlobalVars.Instance.Player.Bet).ToString();
	}
	#endregion

	void OnLastWinChanged (ulong lastWin)
	{
		LastWinText.text = lastWin.ToString();
	}

	/// <summary>
	/// Only the first `lines` pay lines are scored, each line's multiplier times the bet. For
	/// example, 3 lines at bet 10 with multipliers 0, 5 and 2 return 70. GetPayout records the win
	/// flags as a side effect.
	/// </summary>
	ulong CheckWins (ulong bet, ulong lines)
	{
		ulong payout = 0;
        for (int i=0, max=(int)lines; i<max; ++i) {
			ulong line = GetPayout(i);
			payout += line * bet;
		}
		return payout;
	}

	/// <summary>
	/// Scatters count anywhere in the three visible rows of every wheel, not only on bet lines, so
	/// the count does not depend on the line setting.
	/// </summary>
	int CheckScatter ()
	{
		// Check for 3+ scatter icons visible on all wheels
		int numScatter = 0;
		for ( int w=0; w<SlotWheels.Length; ++w)
		{
			for ( int p=0; p<PAYING_ICONS_ON_WHEEL; ++p)
			{
                if (IsSymbolScatter(GetSymbolFromWheel(w, p)))
                { 
					++numScatter;
				}
			}
		}
		return numScatter;
	}

	/// <summary>
	/// An out-of-range wheel gives -1, which the symbol helpers below treat as no symbol: zero
	/// payout and not scatter, wild or bonus.
	/// </summary>
	int GetSymbolFromWheel (int wheel, int location)
	{
		if (wheel < 0 || wheel >= SlotWheels.Length) {
			return -1;
        }
        return SlotWheels[wheel].GetSymbol(location);
    }

    /// <summary>
    /// matching is the length of the run from the first wheel, and entry matching - 1 is read, so a
    /// run of 3 uses the third payout. The result is zero for an invalid symbol or a run longer
    /// than the table.
    /// </summary>
    ulong GetPayoutFromSymbol (int matching, int symbol)
    {
        if (symbol < 0 || symbol >= MachineData.Symbols.Length) {
            return 0;
        }
        if (matching < 1 || matching > MachineData.Symbols[symbol].Payouts.Length) {
            return 0;
        }
        return (ulong)(MachineData.Symbols[symbol].Payouts[matching - 1]);
    }

    bool IsSymbolScatter (int symbol)
    {
        if (symbol < 0 || symbol >= MachineData.Symbols.Length) {
            return false;
        }
        return MachineData.Symbols[symbol].SymbolType == FREE_SPINS_SYMBOL;
    }

    bool IsSymbolWild(int symbol)
    {
        if (symbol < 0 || symbol >= MachineData.Symbols.Length)
        {
            return false;
        }
        return MachineData.Symbols[symbol].SymbolType == WILD_SYMBOL;
    }

    bool IsSymbolBonus(int symbol)
    {
        if (symbol < 0 || symbol >= MachineData.Symbols.Length)
        {
            return false;
        }
        return MachineData.Symbols[symbol].SymbolType == BONUS_SYMBOL;
    }

    /// <summary>
    /// Scores one pay line and returns its multiplier before the bet. Each wheel's symbol is read
    /// at the line's row position, and matchValue becomes the first symbol that is not wild, so
    /// wilds in front of it still count toward that symbol's run.
    /// </summary>
    ulong GetPayout(int line)
    {
        int[] symbolsForLine = new int[SlotWheels.Length];
        int matchValue = -1;
        int wildCount = 0;
        string symbols = "Line " + line + " : ";
        Hand hand = new Hand();

        for (int i = 0; i < symbolsForLine.Length; ++i) {
            symbolsForLine[i] = GetSymbolFromWheel(i, PayoutLines[line, i]);
            // match value needs to be first non wild
            if (IsSymbolWild(symbolsForLine[i])) {
                wildCount++;
            } else if (matchValue == -1) {
                matchValue = symbolsForLine[i];
            }
            if (symbolsForLine[i] != -1) {
                hand.cards.Add(new Card(i, MachineData.Symbols[symbolsForLine[i]].value, MachineData.Symbols[symbolsForLine[i]].suit));
            }
            symbols += symbolsForLine[i] + "_";
        }

        ulong payout = 0;
        // The run is counted from wheel 0 and stops at the first symbol that neither equals
        // matchValue nor is wild. For example, 3, wild, 3, 5, 3 gives matchValue 3 and a run of 3,
        // paying Payouts[2] of symbol 3 and flagging wheels 0 to 2. Fewer than two matches leaves
        // matching at 1, so Payouts[0] applies with no icon flagged.
        if (MachineData.gameType == GameType.SlotMachine) {
            // With five wilds no other symbol was found and matchValue is still -1, so the first
            // wild's own payout table is used for a run of 5.
            if(wildCount == 5) {
                //all wilds count as any single symbol.
                matchValue = symbolsForLine[0]; // just replace value
            }

            int matching = 1;
            // The first two wheels also match when either is wild; with a wild on wheel 0,
            // matchValue already holds a later wheel's symbol.
            if (symbolsForLine[1] == matchValue || IsSymbolWild(symbolsForLine[0]) || IsSymbolWild(symbolsForLine[1]))
            {
                matching = 2;
                MyWinningLines[line].Icons[0] = true;
                MyWinningLines[line].Icons[1] = true;
                if (symbolsForLine[2] == matchValue || IsSymbolWild(symbolsForLine[2]))
                {
                    matching = 3;
                    MyWinningLines[line].Icons[2] = true;
                    if (symbolsForLine[3] == matchValue || IsSymbolWild(symbolsForLine[3]))
                    {
                        matching = 4;
                        MyWinningLines[line].Icons[3] = true;
                        if (symbolsForLine[4] == matchValue || IsSymbolWild(symbolsForLine[4]))
                        {
                            matching = 5;
                            MyWinningLines[line].Icons[4] = true;
                        }
                    }
                }
            }
            // Use GetPayoutFromSymbol to find payout number, which means individual symbols can have different payouts per set line 
            payout = GetPayoutFromSymbol(matching, matchValue);
        } else if (MachineData.gameType == GameType.PokerHand) {
            // Only lines where all five wheels returned a valid symbol are scored. Each symbol
            // adds a card from its value and suit, the hand result's number is the multiplier, and
            // findIdxAry entries equal to 1 set the matching Icons flag.
            if(hand.cards.Count == 5) {
                hand.SortCardsByDescendingValue();
                PokerHandResult winningHand = hand.CheckResult();
                payout = (ulong)winningHand.handResult;
                for (int i = 0; i< 5; i++) {
                    if (winningHand.findIdxAry[i] == 1)
                        MyWinningLines[line].Icons[i] = true;
                }
            }
        }

        // Stored even when zero, so the animation code skips the line.
        MyWinningLines[line].Payout = payout;
        return payout;
    }

	// Animations: FreeSpinsAnim, BigWinAnim, HugeWinAnim

	void ShowHugeWinAnim ()
	{
		// This replaces the AnimateAllLines state set moments before in Evaluating, and Update
		// counts RewardAnimTimer down.
		MySlotMachineState = SlotMachineState.HugeWinAnim;
		RewardAnimTimer = HugeWinAnimTime;
		GameAnimations.SetActive(true);
		HugeWinAnim.SetActive(true);
		// Pause music, play anim audio
        AudioManager.Instance.PlaySFXOneShot(AudioManager.AudioSFX.AnimHugeWin);
		AudioManager.Instance.PauseMusic();
	}

	void ShowBigWinAnim ()
	{
		MySlotMachineState = SlotMachineState.BigWinAnim;
		RewardAnimTimer = BigWinAnimTime;
		GameAnimations.SetActive(true);
		BigWinAnim.SetActive(true);
		// Pause music, play anim audio
		AudioManager.Instance.PlaySFXOneShot(AudioManager.AudioSFX.AnimBigWin);
		AudioManager.Instance.PauseMusic();
	}

	/// <summary>
	/// The animation is told how many spins were earned before it plays.
	/// </summary>
	void ShowFreeSpinsAnim ()
	{
		MySlotMachineState = SlotMachineState.FreeSpinsAnim;
		RewardAnimTimer = FreeSpinsAnimTime;
		GameAnimations.SetActive(true);
		FreeSpinsAnim.SetActive(true);
		FreeSpinsAnim.GetComponent<FreeSpinsAnimController>().SetFreeSpins(FreeSpinsEarned);
		// Pause music, play anim audio
		AudioManager.Instance.PlaySFXOneShot(AudioManager.AudioSFX.AnimFreeSpins);
		AudioManager.Instance.PauseMusic();
	}

	void ShowFreeSpinsResults ()
	{
		// The state goes back to 0 before the screen shows, so when CloseFreeSpinsResults calls
		// GotoNextSpinStateAfterAnim the normal branch runs: pending level-up, auto spin or line
		// cycling.
		FreeSpinsState = 0;
		FreeSpinResultsScreen.SetActive(true);
		FreeSpinResultsScreen.GetComponent<FreeSpinsResultsController>().SetInfo(FreeSpinTotal, FreeSpinsEarned);
		MySlotMachineState = SlotMachineState.FreeSpinsResults;
		// Pause music, play anim audio
		AudioManager.Instance.PlaySFXOneShot(AudioManager.AudioSFX.AnimFreeSpins);
		AudioManager.Instance.PauseMusic();

        ButtonSelectorController.Instance.SelectFreeSpinResultsCloseButton();
    }

	public void CloseFreeSpinsResults ()
	{
        ButtonSelectorController.Instance.SelectSpinButton();
        FreeSpinResultsScreen.SetActive(false);
		GotoNextSpinStateAfterAnim();
	}

	void ShowPrizeClaim ()
	{
		PrizeClaimScreen.SetActive(true);
	}

    /// <summary>
    /// Set in SpinPressed and cleared in ShowLevelUp. GotoNextSpinStateAfterAnim checks it only
    /// when FreeSpinsState is 0, so a level earned on the spin that triggers free spins waits until
    /// that round ends.
    /// </summary>
    bool PlayerLeveledUp = false;
    void ShowLevelUp ()
    {
        AudioManager.Instance.PlaySFXOneShot(AudioManager.AudioSFX.LevelUp);
		AudioManager.Instance.PauseMusic();

		PlayerLeveledUp = false;
        LevelUpScreen.SetActive(true);

        // The new max bet goes to the popup only when this level raised it; for example, 500 to
        // 1000 passes 1000, and no change passes 0.
        ulong prevMaxBet = LevelSystem.GetMaxBet(GlobalVars.Instance.Player.Level - 1);
        ulong newMaxBet = LevelSystem.GetMaxBet(GlobalVars.Instance.Player.Level);
        int newMachineUnlock = 0;
        if (prevMaxBet != newMaxBet)
        {
            newMachineUnlock = (int)newMaxBet;
        }

        // track unlock counts for entire application life cycle
        bool isNewMachine = LevelSystem.UnlockNewMachineForLevel(GlobalVars.Instance.Player.Level);
        // An unlock is counted only while fewer machines are unlocked than exist; otherwise the
        // popup is told there is no new machine.
        if (isNewMachine)
        {
            if (GlobalVars.Instance.Player.UnlockedMachines.Count < MachinesObject.MachinesData.Length)
            {
                ++GlobalVars.Instance.Player.MachinesToUnlock;
            }
            else
                isNewMachine = false;
        }

        ulong lvlUpChips = LevelSystem.GetChipsForLevel(GlobalVars.Instance.Player.Level);

        LevelUpScreen.GetComponent<LevelUpController>().ShowVIPLevelUp(GlobalVars.Instance.Player.Level, newMachineUnlock, isNewMachine, (int)lvlUpChips);
        MySlotMachineState = SlotMachineState.LevelUp;

        if (isNewMachine) {
            ButtonSelectorController.Instance.SelectUnlockMachineButton();
            GlobalVars.Instance.PromoB.AdCount += 1;
        }
        else {
            ButtonSelectorController.Instance.SelectLevelUpCloseButton();
            GlobalVars.Instance.PromoB.AdCount += 1;
        }

    // player chip amount will be set after player makes selection and closes levelup
        GlobalVars.Instance.Player.Experience = 0;
        // The reward is in Chips only while SaveData runs and is removed right after, so the
        // in-memory balance stays unchanged until CloseLevelUp adds it again.
        GlobalVars.Instance.Player.Chips += lvlUpChips;
        GlobalVars.Instance.SaveData(); // always save data on levelup
        GlobalVars.Instance.Player.Chips -= lvlUpChips;
    }

    /// <summary>
    /// Bet, lines and experience target are refreshed for the new level before play resumes.
    /// </summary>
    public void CloseLevelUp(bool keepPlaying)
    {
        GlobalVars.Instance.Player.Bet = GetMaxBet(GlobalVars.Instance.Player.Level);
        GlobalVars.Instance.Player.Lines = (ulong)NumBetLines;
        GlobalVars.Instance.Player.ExperienceTarget = GetExperienceTarget(GlobalVars.Instance.Player.Level);
        LevelUpScreen.SetActive(false);

        // Set amount of chips that fly happened
        WinningChipAnim.Launch(false, System.Math.Max(10, 50));

        ulong lvlUpChips = LevelSystem.GetChipsForLevel(GlobalVars.Instance.Player.Level);
        GlobalVars.Instance.Player.Chips += lvlUpChips;
        GlobalVars.Instance.SaveData(); // always save data on levelup

        ButtonSelectorController.Instance.SelectSpinButton();

        // A promo sale shows when it is enabled and AdCount has reached EveryOtherAd; the counter
        // restarts at 0 and PromoCloseCallback resumes the spin sequence once the sale closes.
        if (keepPlaying && GlobalVars.Instance.PromoB.PromoOn == 1 && GlobalVars.Instance.PromoB.AdCount >= GlobalVars.Instance.PromoB.EveryOtherAd)
        {
            GlobalVars.Instance.PromoB.AdCount = 0;
            GlobalVars.Instance.IsLevelUp = true;
            MenuSystem.ShowPromoBSale(PromoCloseCallback);
        }
        else if (keepPlaying)
        {
            GotoNextSpinStateAfterAnim();
        }
        else
        {
            EnableButtons(true);
            MenuSystem.GotoMainMenu();
        }
    }

    /// <summary>
    /// success and error are not read; closing the promo always continues the spin sequence.
    /// </summary>
    public void PromoCloseCallback(bool success, string error)
    {
        GlobalVars.Instance.IsLevelUp = false;
        GotoNextSpinStateAfterAnim();
    }

    // what to do after player has clicked through all animations and popups during a spin
    public void GotoNextSpinStateAfterAnim()
    {
        // Order matters: a pending free spins trigger comes first, then an active round, and only
        // with no free spins does a level-up, an auto spin or the idle line cycle run.
        if (FreeSpinsState == 1) {
            ShowFreeSpinsAnim();
        }
        else if (FreeSpinsState == 2) {
            // End of normal spin, free spins active / 1st spin happened or more free spins left to spin
            if (FreeSpinsLeft > 0) {
                // The counter drops before each spin, so with 5 earned the round makes 5 free
                // spins and the sixth call shows the results.
                --FreeSpinsLeft;
                GlobalVars.Instance.Player.FreeSpins++;
                Spin(true);
            } else { // end of free spins, display results
                ShowFreeSpinsResults();
            }
        }
        else {
            if (PlayerLeveledUp) {
                ShowLevelUp();
            }
            else if (AutoSpin) {// are we still in autospin
                // Idle first, because SpinPressed only spins from Idle or AnimateEachLine.
                MySlotMachineState = SlotMachineState.Idle;
                SpinPressed();
            }
            else {
                // The buttons unlock only on this path, and winning lines start cycling one at a
                // time.
                AnimateEachLine();
                EnableButtons(true);
                AudioManager.Instance.PauseMusic();
            }
        }
    }

	/// <summary>
	/// Shared by AnimateAllLines, AnimateEachLine and the matching branches of Update.
	/// </summary>
	float AllLinesTimer = 0f;
	float LineTimer = 0f;
	int CurrentLine = 0;
	/// <summary>
	/// Shows every paying line at once and animates only the flagged icons on each.
	/// </summary>
	void AnimateAllLines ()
	{
		MySlotMachineState = SlotMachineState.AnimateAllLines;
		AllLinesTimer = AllLinesAnimationTime;
		for (int i=0; i<SlotWheels.Length; ++i) {
			SlotWheels[i].ClearIcons();
		}

		// Show all lines at once
		for ( int i=0; i<MyWinningLines.Length; ++i)
		{
			if (MyWinningLines[i].Payout > 0)
			{
                WinLines.ShowBetLine(i);
				for ( int j=0; j<MyWinningLines[i].Icons.Length; ++j)
				{
					if (MyWinningLines[i].Icons[j]) {
						SlotWheels[j].AnimateIcon(PayoutLines[i,j]);
					}
				}
			}
		}
	}

    void AnimateEachLine()
    {
        LineTimer = LineAnimationTime;
        CurrentLine = -1;
        MySlotMachineState = SlotMachineState.AnimateEachLine;
    }

    #region Interface Getters

    public ulong GetMinBet (int level)
    {
        return LevelSystem.GetMinBet(level);
    }
    public ulong GetMaxBet (int level)
    {
        return LevelSystem.GetMaxBet(level);
    }
    public ulong GetPrevBet (int level)
    {
        return LevelSystem.GetPrevBet(level);
    }

    /// <summary>
    /// Matches the lower bound LinesDecrease wraps at.
    /// </summary>
    public int GetMinLines ()
    {
        return 1;
    }
    public ulong GetMaxLines ()
    {
        return (ulong)NumBetLines;
    }

    public ulong GetChipRewardForLevel (int level)
    {
        return LevelSystem.GetChipsForLevel(level);
    } 

    public ulong GetExperienceTarget (int level)
    {
        return LevelSystem.GetExperienceTarget(level);
    }

    #endregion

    #region Debug Methods

    /// <summary>
    /// Scores without deducting or crediting chips and returns the total payout for the given bet
    /// and lines.
    /// </summary>
    public ulong DebugRunSimulationSpin (ulong bet, ulong lines)
    {
        // Set Slots to winning combo and then call CheckWins
        for (int i=0; i<SlotWheels.Length; ++i)
        {
            SlotWheels[i].DebugSetWinningSymbols();
        }

        return CheckWins(bet, lines);
    }

    /// <summary>
    /// Uses the same formula as Evaluating but changes no free spin state.
    /// </summary>
    public int DebugCheckFreeSpins ()
    {
        // Check if they earned any free spins this last spin.
        int earnedFreeSpins = 0;
        int scatterAmount = CheckScatter();
        if (scatterAmount >= 3) {
            earnedFreeSpins = 5 * (scatterAmount - 2); // 3=5, 4=10, 5=15
        }
        return earnedFreeSpins;
    }

    public GameObject DebugSimulator = null;
    public int DebugWins = 0;

    public void ShowDebugSimulator()
    {
        DebugSimulator.SetActive(true);
    }

    public SlotMachineState GetMachineState ()
    {
        return MySlotMachineState;
    }

    #endregion
}
