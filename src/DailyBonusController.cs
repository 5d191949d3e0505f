/*
 * Runs the daily bonus wheel: a weighted random draw picks a segment, the wheel spins several
 * turns onto it, and collecting credits the chips. Init runs on Awake and on each OnEnable,
 * resetting to Idle and writing the segment labels. Update then moves Idle to Intro, waits for
 * StartSpin, animates the spin, and in Winning shows the result once before resting in Won.
 * CollectBonus pays out, resets the bonus timer and saves. It returns to the main menu either
 * directly or after the chip animation reports that it has finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusController : MonoBehaviour
{
    enum WheelStates
    {
        Idle,
        Intro,
        Spinning,
        Winning,
        Won
    };

    public MenuController       MenuSystem;
    public GameObject           IntroText;
    public GameObject           WinText;
    public GameObject           Wheel;
    public Text                 YouWonText;

    public AnimationCurve       WheelCurve;
    public Text[]               WinTexts;
    /// <summary>
    /// Relative weights per segment, in the same order as WheelWinAmounts and WinTexts.
    /// </summary>
    public int[]                WheelWinOdds;
    public int[]                WheelWinAmounts;
    public ChipFly              BonusChipAnimation;

    public float                BaseSpinTime        = 4.0f;
    public float                SpinVariance        = 1.0f;
    /// <summary>
    /// Full turns added before the landing angle.
    /// </summary>
    public float                Rotations           = 5.0f;
    float                       WheelTimer          = 3.0f;
    float                       WinAngle            = 0.0f;

    float                       TotalSpinTime       = 0.0f;
    float                       TotalSpinDistance   = 0.0f;


    WheelStates                 WheelState          = WheelStates.Idle;
    int                         WinTargetIndex;

    private void Awake()
    {
        Init();
    }
    private void OnEnable()
    {
        Init();
    }

    void Init()
    {
        IntroText.SetActive(false);
        WinText.SetActive(false);
        WheelState = WheelStates.Idle;
        for (int i = 0; i < WheelWinAmounts.Length; i++)
        {
            int num = WheelWinAmounts[i];
            // Labels are in thousands: 5000 gives 5k and 2500 gives 2.5k; values that are not
            // whole thousands show one decimal.
            float num2 = num / 1000f;
            if (num % 1000 == 0)
                WinTexts[i].text = num2.ToString() + "k";
            else
                WinTexts[i].text = num2.ToString("0.0") + "k";
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (WheelState == WheelStates.Idle)
        {
            IntroText.SetActive(true);
            WheelState = WheelStates.Intro;
        }
        else if (WheelState == WheelStates.Intro)
        {
            //nothing here, wait for input
            
        }
        else if(WheelState == WheelStates.Spinning)
        {
            WheelTimer += Time.deltaTime;

            // The curve maps the elapsed fraction of the spin to progress, which shapes the
            // slowdown.
            float perc = WheelCurve.Evaluate(WheelTimer / TotalSpinTime);
            // The angle runs down from TotalSpinDistance to WinAngle. With 5 turns onto 90°, it
            // starts at 1890°, which mod 360 is also 90°, so the wheel starts and stops at the
            // same visual angle after five turns.
            float angleToGo = Mathf.Lerp(TotalSpinDistance, WinAngle, perc);

            // At the end the angle snaps to WinAngle, so a curve value short of 1 does not leave
            // the wheel off target.
            if (WheelTimer >= TotalSpinTime)
            {
                angleToGo = WinAngle;
                WheelState = WheelStates.Winning;
            }
            angleToGo = angleToGo % 360.0f; //make it still inside 360
            Wheel.transform.localRotation = Quaternion.Euler(0, 0, angleToGo);
        }
        else if(WheelState == WheelStates.Winning)
        {
            // Winning lasts one frame, so the sound, text and analytics happen once.
            WheelState = WheelStates.Won;
            YouWonText.text = string.Format("You won {0} chips!", WheelWinAmounts[WinTargetIndex].ToString("N0"));
            WinText.SetActive(true);
            AudioManager.Instance.PlaySFXOneShot(3);
            ButtonSelectorController.Instance.SelectCollectDailyBonusButton();
            GoogleAnalyticsController.reportDailyBonusButtonEvent(WheelWinAmounts[WinTargetIndex].ToString("N0"));
        }
        else if(WheelState == WheelStates.Won)
        {

        }
    }

    public void StartSpin()
    {
        WheelState = WheelStates.Spinning;
        IntroText.SetActive(false);

        CalculateWinAndTime();
        AudioManager.Instance.PlaySFXOneShot(0);
    }

    public void CollectBonus()
    {
        WinText.SetActive(false);

        // OOCDEBUG zeroes the balance right after it is credited.
        GlobalVars.Instance.Player.Chips += (ulong)WheelWinAmounts[WinTargetIndex];
        if (GlobalVars.Instance.OOCDEBUG)
            GlobalVars.Instance.Player.Chips = 0;
        if (BonusChipAnimation!=null)
        {
            // The chip count scales with the prize relative to the first segment, with a minimum
            // of 30. With WheelWinAmounts[0] = 1000, a 5000 prize launches 1000 chips, and a 100
            // prize launches 30 because integer math gives only 20.
            BonusChipAnimation.Launch(true, Mathf.Max(30, 200 * WheelWinAmounts[WinTargetIndex] / WheelWinAmounts[0]));
            // ChipsFinishedFlying removes itself, so each collect leaves no handler behind once
            // the chips finish.
            BonusChipAnimation.OnChipsFinishedFlying += ChipsFinishedFlying;
            AudioManager.Instance.PlaySFXOneShot(2);
        }
        else
        {
            MenuSystem.GotoMainMenu();
        }
        GlobalVars.Instance.ResetDailyBonusTime();
        GlobalVars.Instance.SaveData();
    }

    public void ChipsFinishedFlying()
    {
        BonusChipAnimation.OnChipsFinishedFlying -= ChipsFinishedFlying;
        MenuSystem.GotoMainMenu();
    }

    void CalculateWinAndTime()
    {
        int TotalWheelOdds = 0;
        for(int i = 0; i < WheelWinOdds.Length; i++)
        {
            TotalWheelOdds += WheelWinOdds[i];
        }

        // Weighted pick: with odds {50, 30, 20} and a draw of 65, subtracting gives 15 and then
        // -15, so index 1 wins.
        int ChosenOdds = Random.Range(0, TotalWheelOdds);

        // Kept only if the running value never goes below zero, as when every weight is zero.
        WinTargetIndex = 8;

        for (int i = 0; i < WheelWinOdds.Length; i++)
        {
            ChosenOdds -= WheelWinOdds[i];
            if(ChosenOdds < 0)
            {
                WinTargetIndex = i;
                break;
            }
        }

        // Each segment spans 360 / N degrees, and the offset stays within about 48% of that on
        // either side, so the landing angle stays inside the chosen segment. With 8 segments, each
        // is 45° wide and the offset is up to ±21.4°.
        float MultiplierSize = (360.0f / WheelWinAmounts.Length);
        float offset         = Random.Range(-MultiplierSize / 2.1f, MultiplierSize / 2.1f);
        //calculate final angle
        WinAngle = (WinTargetIndex) * MultiplierSize + offset;


        //spin fast by several rotations and then land
        TotalSpinDistance   = Rotations * 360 + WinAngle;
        // The spin lasts between BaseSpinTime and BaseSpinTime + SpinVariance seconds.
        TotalSpinTime       = BaseSpinTime + Random.Range(0.0f, SpinVariance);

        WheelTimer          = 0.0f;
    }
}
