/*
 * Keeps the player HUD showing chips, level and experience progress by subscribing to the player's
 * change events. It also forwards the home, back, settings and language buttons to MenuController.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHudController : MonoBehaviour
{
    public GameObject HomeButton;
    public GameObject BackButton;

    public MenuController MenuSystem;

    public Text CoinsText;

    public Text LevelText;
    public Image LevelFill;

    public Animator XPStarAnimator;

    void Awake()
    {
        ShowHomeButton(false);
        ShowBackButton(false);
    }

    /// <summary>
    /// Called from MenuController.Start; writes current values first so the HUD is right before any
    /// change event, and handlers are added on each call without being removed here.
    /// </summary>
    public void Init()
    {
        OnCoinsChanged(GlobalVars.Instance.Player.Chips);
        GlobalVars.Instance.Player.OnChipsChanged += OnCoinsChanged;

        OnExperienceChanged(GlobalVars.Instance.Player.Experience);
        GlobalVars.Instance.Player.OnExperienceChanged += OnExperienceChanged;

        // Level text is set directly here; later updates arrive through OnLevelChanged.
        LevelText.text = "Niveau: " + GlobalVars.Instance.Player.Level.ToString();
        GlobalVars.Instance.Player.OnLevelChanged += OnLevelChanged;
    }

    public void ShowHomeButton(bool show)
    {
        HomeButton.SetActive(show);
    }

    public void ShowBackButton(bool show)
    {
        BackButton.SetActive(show);
    }

    public void GotoMainMenu()
    {
        MenuSystem.GotoMainMenu();

        // Data is saved only when the chip count differs from the saved score.
        if (GlobalVars.Instance.SavedScore != GlobalVars.Instance.Player.Chips)
        {
            GlobalVars.Instance.SaveData();
        }

        GoogleAnalyticsController.reportHomeButtonEvent();
    }

    public void GoBack()
    {
        MenuSystem.GoBack();
    }

    public void ShowSettings()
    {
        MenuSystem.ShowSettings();
    }

    public void ShowLanguages()
    {
        MenuSystem.ShowLanguages();
    }

    void OnCoinsChanged(ulong coins)
    {
        CoinsText.text = coins.ToString();
    }

    void OnExperienceChanged(ulong xp)
    {
        // Progress is xp over ExperienceTarget, capped at a full bar: 150 of 100 gives 1.5, shown
        // as 1.
        float percent = (float)xp / (float)GlobalVars.Instance.Player.ExperienceTarget;

        if (percent > 1.0f)
        {
            percent = 1.0f;
        }

        LevelFill.fillAmount = percent;
    }

    void OnLevelChanged(int level)
    {
        LevelText.text = "Niveau: " + level.ToString();
        XPStarAnimator.Play("XPFlash");

        AudioManager.Instance.PlaySFXOneShot(8);
    }
}
