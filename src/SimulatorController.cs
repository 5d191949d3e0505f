/*
 * Runs a slot-machine simulation spread over many frames, feeding spins to SMTest and showing
 * running totals in the UI Text fields. RunSimulation and RunTillDoneSimulation are button
 * handlers: each resets the shared SimulationPlayer and counters, hides both buttons and sets
 * RunningSimulation. Update then plays up to SpinsPerFrame spins per frame until
 * FinishedSimulation clears the flag and shows the buttons again. The first mode keeps no chip
 * balance and stops at MaxSpinsToSimulate. The second starts from input-field chips plus daily
 * top-ups and also stops once chips cannot cover a paid spin. XP and free spins are each read from
 * a toggle when a run starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimulatorController : MonoBehaviour
{
    public SlotMachineController SMTest;
    public Text PlayerLevelText;
    public Text MaxBetText;
    public Text LinesText;
    public Text BetPerSpinText;
    public Text TotalSpinsText;
    public Text TotalFreeSpinsText;
    public Text TotalWonText;
    public Text TotalBetText;
    public Text RTPText;
    public Text WinningSpinsText;
    public Text PercentWinningText;
    public Text CoinsLeftText;
    public Text DaysText;
    public InputField StartingCoinsInput;
    public InputField SpinsDayInput;
    public InputField CoinsDayInput;
    public GameObject RunButton;
    public GameObject SpinTillDoneButton;
    public Toggle DoXPToggle;
    public Toggle DoFreeToggle;

    private bool RunningSimulation = false;
    private ulong SpinsPerDay = 0;
    private ulong CoinsPerDay = 0;
    private int Days = 0;
    private int FreeSpins = 0;
    private bool DoXp = false;
    private bool DoFreeSpins = false;
    /// <summary>
    /// Update plays exactly this many spins per frame, so larger values finish sooner but make each
    /// frame take longer; zero or less plays nothing.
    /// </summary>
    public int SpinsPerFrame = 1000;
    /// <summary>
    /// Both start methods set this back to 1000000, so any Inspector value is replaced when a run
    /// begins.
    /// </summary>
    public ulong MaxSpinsToSimulate = 1000000;
    /// <summary>
    /// Selects the branch in Update: true ignores Chips entirely, false charges and pays chips and
    /// can end early when they run out.
    /// </summary>
    private bool InfiniteMoneyMode = true;

    private GlobalVars.SlotsPlayer SimulationPlayer = new GlobalVars.SlotsPlayer();

    private void Update()
    {
        if(RunningSimulation == true)
        {
            int SimSpins = SpinsPerFrame;
            while(SimSpins-- > 0)
            {
                if(InfiniteMoneyMode == true)
                {
                    SimulationPlayer.Spins++;
                    // Cost of one spin is bet per line times lines, e.g. 5 × 20 = 100 chips.
                    ulong Bet = SimulationPlayer.Bet * SimulationPlayer.Lines;
                    // A spin taken while free spins remain is not charged and earns no XP, but its
                    // win still counts toward the totals.
                    if(FreeSpins == 0)
                    {
                        SimulationPlayer.TotalBet += Bet;
                        if (DoXp == true)
                        {
                            AddXP(Bet);
                        }
                    }
                    ulong ChipsWon = SMTest.DebugRunSimulationSpin(SimulationPlayer.Bet, SimulationPlayer.Lines);
                    SimulationPlayer.TotalChipsWon += ChipsWon;
                    if(ChipsWon > 0)
                    {
                        SimulationPlayer.TotalSpinsWon++;
                    }
                    // In this mode the cap is checked before free-spin bookkeeping, so the last
                    // spin never asks for free spins.
                    if (SimulationPlayer.Spins >= MaxSpinsToSimulate)
                    {
                        FinishedSimulation();
                        break;
                    }
                    // With FreeSpins at zero, SMTest reports how many free spins this spin awards.
                    // Otherwise one is used up. If 3 are awarded, the next three spins are free
                    // and count 3 toward TotalFreeSpins. The spin after them is charged and checks
                    // again.
                    if (DoFreeSpins == true)
                    {
                        if (FreeSpins == 0)
                        {
                            FreeSpins = SMTest.DebugCheckFreeSpins();
                        }
                        else
                        {
                            FreeSpins--;
                            SimulationPlayer.TotalFreeSpins++;
                        }
                    }
                }
                else
                {
                    // Lines and bet are re-read on every spin, so a level gained in AddXP raises
                    // the bet from the next spin on.
                    SimulationPlayer.Lines = SMTest.GetMaxLines();
                    SimulationPlayer.Bet = SMTest.GetMaxBet(SimulationPlayer.Level);
                    // A spin goes ahead if it is free or the chips cover its cost; otherwise the
                    // run ends.
                    if (FreeSpins > 0 || SimulationPlayer.Chips >= SimulationPlayer.Bet * SimulationPlayer.Lines)
                    {
                        ulong Bet = SimulationPlayer.Bet * SimulationPlayer.Lines;
                        if(FreeSpins == 0)
                        {
                            SimulationPlayer.Chips -= Bet;
                            SimulationPlayer.TotalBet += Bet;
                            if (DoXp == true)
                            {
                                AddXP(Bet);
                            }
                        }

                        ulong ChipsWon = SMTest.DebugRunSimulationSpin(SimulationPlayer.Bet, SimulationPlayer.Lines);
                        SimulationPlayer.Chips += ChipsWon;
                        SimulationPlayer.TotalChipsWon += ChipsWon;
                        if (ChipsWon > 0)
                        {
                            SimulationPlayer.TotalSpinsWon++;
                        }
                        SimulationPlayer.Spins++;

                        // A day passes every SpinsPerDay spins, adding CoinsPerDay. With
                        // SpinsPerDay 50, this happens after spins 50, 100 and so on. Zero turns
                        // days off and avoids a modulo by zero.
                        if (SpinsPerDay > 0 && SimulationPlayer.Spins % SpinsPerDay == 0)
                        {
                            Days++;
                            SimulationPlayer.Chips += CoinsPerDay;
                        }
                        if (DoFreeSpins == true)
                        {
                            if (FreeSpins == 0)
                            {
                                FreeSpins = SMTest.DebugCheckFreeSpins();
                            }
                            else
                            {
                                FreeSpins--;
                                SimulationPlayer.TotalFreeSpins++;
                            }
                        }
                        if (SimulationPlayer.Spins >= MaxSpinsToSimulate)
                        {
                            FinishedSimulation();
                            break;
                        }
                    }
                    else
                    {
                        FinishedSimulation();
                        break;
                    }
                }
            }
            // The UI is refreshed once per frame, not after every spin.
            SetText();
        }
    }

    /// <summary>
    /// The bet is added as experience. Reaching the target raises the level by one, fetches the
    /// next target, pays that level's chip reward and resets experience to zero. Experience beyond
    /// the target is dropped, and a call gains at most one level.
    /// </summary>
    private void AddXP(ulong bet)
    {
        SimulationPlayer.Experience += bet;
        if (SimulationPlayer.Experience >= SimulationPlayer.ExperienceTarget)
        {
            SimulationPlayer.Level++;
            SimulationPlayer.ExperienceTarget = SMTest.GetExperienceTarget(SimulationPlayer.Level);
            SimulationPlayer.Chips += SMTest.GetChipRewardForLevel(SimulationPlayer.Level);
            SimulationPlayer.Experience = 0;
            SetText();
        }
    }

    private void SetText()
    {
        PlayerLevelText.text = SimulationPlayer.Level.ToString();
        TotalSpinsText.text = SimulationPlayer.Spins.ToString();
        TotalFreeSpinsText.text = SimulationPlayer.TotalFreeSpins.ToString();
        TotalWonText.text = SimulationPlayer.TotalChipsWon.ToString();
        TotalBetText.text = SimulationPlayer.TotalBet.ToString();
        WinningSpinsText.text = SimulationPlayer.TotalSpinsWon.ToString();
        DaysText.text = Days.ToString();
        CoinsLeftText.text = SimulationPlayer.Chips.ToString();
        // Float division gives NaN or Infinity text instead of throwing when Spins is zero. For
        // example, 250 winning spins out of 1000 shows 25.
        PercentWinningText.text = (100.0f * ((float)SimulationPlayer.TotalSpinsWon / (float)SimulationPlayer.Spins)).ToString();
        // Return to player as a percentage, e.g. 950 won on 1000 bet shows 95. It is NaN or
        // Infinity while TotalBet is zero.
        RTPText.text = (100.0f * ((float)SimulationPlayer.TotalChipsWon / (float)SimulationPlayer.TotalBet)).ToString();
        MaxBetText.text = SMTest.GetMaxBet(SimulationPlayer.Level).ToString();
        LinesText.text = SimulationPlayer.Lines.ToString();
        BetPerSpinText.text = (SimulationPlayer.Bet * SimulationPlayer.Lines).ToString();
    }

    private void FinishedSimulation()
    {
        RunningSimulation = false;
        RunButton.SetActive(true); 
        SpinTillDoneButton.SetActive(true);
        SetText();
    }

    /// <summary>
    /// Ignored while a run is active; otherwise starts the no-chip-balance mode with days turned
    /// off.
    /// </summary>
    public void RunSimulation()
    {
        if (RunningSimulation == true)
        {
            return;
        }
        RunButton.SetActive(false);
        SpinTillDoneButton.SetActive(false);
        RunningSimulation = true;

        InfiniteMoneyMode = true;
        MaxSpinsToSimulate = 1000000;

        SpinsPerDay = 0;
        CoinsPerDay = 0;
        Days = 0;
        FreeSpins = 0;

        // A fresh player per run keeps earlier totals out; the starting level comes from
        // SlotsPlayer's own initial value.
        SimulationPlayer = new GlobalVars.SlotsPlayer();
        SimulationPlayer.ExperienceTarget = SMTest.GetExperienceTarget(SimulationPlayer.Level);
        SimulationPlayer.Bet = SMTest.GetMaxBet(SimulationPlayer.Level);
        SimulationPlayer.Lines = SMTest.GetMaxLines();
        SimulationPlayer.Chips = 0;

        DoXp = DoXPToggle.isOn;
        DoFreeSpins = DoFreeToggle.isOn;
    }

    public void RunTillDoneSimulation()
    {
        if (RunningSimulation == true)
        {
            return;
        }
        // ulong.Parse throws on empty, negative or non-numeric input before the buttons hide and
        // the run flag is set, so a bad input starts nothing.
        SpinsPerDay = ulong.Parse(SpinsDayInput.text);
        ulong Chips = ulong.Parse(StartingCoinsInput.text);
        CoinsPerDay = ulong.Parse(CoinsDayInput.text);
        RunButton.SetActive(false);
        SpinTillDoneButton.SetActive(false);
        RunningSimulation = true;

        InfiniteMoneyMode = false;
        MaxSpinsToSimulate = 1000000;

        // The player begins with one day's coins on top of the starting chips, e.g. 1000 + 200 =
        // 1200.
        Chips += CoinsPerDay;
        Days = 0;
        FreeSpins = 0;

        SimulationPlayer = new GlobalVars.SlotsPlayer();
        SimulationPlayer.ExperienceTarget = SMTest.GetExperienceTarget(SimulationPlayer.Level);
        SimulationPlayer.Bet = SMTest.GetMaxBet(SimulationPlayer.Level);
        SimulationPlayer.Lines = SMTest.GetMaxLines();
        SimulationPlayer.Chips = Chips;
        DoXp = DoXPToggle.isOn;
        DoFreeSpins = DoFreeToggle.isOn;
    }

    /// <summary>
    /// Unity does not call Update on an inactive object, so a running simulation pauses with
    /// RunningSimulation still true and resumes when the object is shown again.
    /// </summary>
    public void CloseSimulator()
    {
        this.gameObject.SetActive(false);
    }    
}
