/*
 * Switches between full-screen menus and popups and moves controller focus with them. Menus and
 * Popups are indexed by the int value of MenuStates and PopUpStates. CurrentMenu decides which
 * button is selected and which screen is reported once popups close. Store purchases arrive
 * through the IAP store event and open a confirmed or error sale popup. Flags in GlobalVars and
 * the PromoBSale close flag carry state between popups, so the order in which popups open and
 * close matters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;

public class MenuController : MonoBehaviour
{
    public enum MenuStates
    {
        MainMenu,
        Store,
        HelpMenu,
        Welcome,
        DailyBonus,

        InGame,

        None,
        Loading,
    }

    public enum PopUpStates
    {
        PromoSale,
        MoreGames,
        Settings,
        OutOfChipsPromo,
        ThanksForPlaying,
        ConfirmedSale,
        ErrorSale,
        PromoBSale,
        PopUpNotice,
        CodeEntry,
        PrizeRedeem,
        TournamentDetails,
        OutOfChips,
        PromoMachineSale,
        PromoThanks,
        Languages,
        None
    }

    public GameObject SlotMachine;
    public GameObject PlayerHud;

    public Text SuccessText;
    public Text dailyBonusText;

    /// <summary>
    /// Element i belongs to the MenuStates value i, so the inspector order must follow the enum;
    /// ClearMenus skips null slots, while GotoMenu indexes without a check.
    /// </summary>
    public GameObject[] Menus;

    public GameObject PopUpGroup;
    /// <summary>
    /// Element i belongs to the PopUpStates value i; ClearPopUps calls SetActive on every element
    /// with no null check, so each slot must be filled.
    /// </summary>
    public GameObject[] Popups;

    /// <summary>
    /// Hidden in Start when GlobalVars reports a server error.
    /// </summary>
    public List<GameObject> ButtonsToDeactivateOnNetworkError;

    public delegate void InternalPromoCallback(bool success, string error);

    /// <summary>
    /// Static, so it is shared by all instances and outlives this object; it holds the latest
    /// ShowPromoBSale callback until the next one replaces it.
    /// </summary>
    private static InternalPromoCallback InternalCallback;

    // switch for the InGame vs Thanks popup...
    MenuStates CurrentMenu = MenuStates.None;
    /// <summary>
    /// Read by SelectButtonAfterPopup before ClearPopUps resets it to None.
    /// </summary>
    PopUpStates CurrentPopUp = PopUpStates.None;

    /// <summary>
    /// Set when a PromoBSale popup closes and consumed when the next confirmed or error sale popup
    /// closes.
    /// </summary>
    bool HACKPROMOBSALECLOSE = false;

    void Awake()
    {
        // Paired with the removal in OnDestroy so the store event stops calling this controller
        // once it is gone.
        BraneDexIAPStore.Instance.OnChipsPurchase += MenuController_OnPurchase;
    }

    void OnDestroy()
    {
        BraneDexIAPStore.Instance.OnChipsPurchase -= MenuController_OnPurchase;
    }

    // Use this for initialization
    public void Start ()
    {
        // The HUD is activated and initialised before any menu change, since ClearMenus and the
        // menu methods call into its controller.
        PlayerHud.SetActive(true);
        PlayerHud.GetComponent<PlayerHudController>().Init();

        // CurrentMenu is still None here, so no button is selected and no screen is reported.
        ClearPopUps();

        SlotMachine.SetActive(false);
        // Sets CurrentMenu to MainMenu, which the popups opened below use for focus after they
        // close.
        GotoMainMenu();

        if (GlobalVars.Instance.ServerError)
        {
            for (int i = 0; i < ButtonsToDeactivateOnNetworkError.Count; i++)
            {
                ButtonsToDeactivateOnNetworkError[i].SetActive(false);
            }
        }

        // Launch takes one branch: the welcome menu, the daily bonus menu, or the promo and notice
        // popups; promo and notice can both open because the notice popup does not clear others.
        if (GlobalVars.Instance.IsFirstLogin())
        {
            GotoWelcome();
            GlobalVars.Instance.ResetDailyBonusTime();
        }
        else if (GlobalVars.Instance.IsDailyBonusReady())
        {
            GotoDailyBonus();
        }
        else
        {
            if (GlobalVars.Instance.Promo.PromoOn == 1)
            {
                ShowPromoSale();
            }
            if (GlobalVars.Instance.PopupNoticeImage != null)
            {
                ShowPopUpNotice();
            }
        }
	}

	public void GotoMenu(MenuStates menuState)
    {
        // ClearPopUps runs before CurrentMenu changes, so its selection and screen report follow
        // the menu being left; callers select their own button afterwards.
        ClearMenus();
		ClearPopUps();
		CurrentMenu = menuState;
		// Store is 1, so Menus[1] is shown.
		int current = (int)menuState;
		Menus[current].SetActive(true);
    }
	
	private void ClearMenus()
	{
		// Clear Menus:
		for (int i = 0; i < Menus.Length; i++)
		{
			if (Menus[i] != null)
			{
				Menus[i].SetActive(false);
			}
		}

		// Clear Player HUD
		PlayerHud.GetComponent<PlayerHudController>().ShowHomeButton(false);
		PlayerHud.GetComponent<PlayerHudController>().ShowBackButton(false);
	}

    public void GotoSlotMachine(int id)
    {
        ClearMenus();
        ClearPopUps();

		CurrentMenu = MenuStates.InGame;

        PlayerHud.GetComponent<PlayerHudController>().ShowHomeButton(true);
        SlotMachine.SetActive(true);
        SlotMachine.GetComponent<SlotMachineController>().InitSlotMachine(id);
		// The music track is id + 1, so machine 0 plays track 1 and track 0 stays with the main
		// menu.
		AudioManager.Instance.PlayMusic(id + 1, true);

        ButtonSelectorController.Instance.SelectSpinButton();
		ButtonSelectorController.Instance.SetHUDNavigation(MenuStates.InGame);

        GlobalVars.Instance.HACKDONOTREPORT0NOGAMEPLAY = false;
        GoogleAnalyticsController.reportGameplayScreen();
        GlobalVars.Instance.firstTimeShown = true;

}

	public void GotoStore()
    {
        GotoMenu(MenuStates.Store);
        // The slot machine object stays active behind the store with its HUD hidden, which lets
        // GoBack return to the running game.
        SlotMachine.GetComponent<SlotMachineController>().ShowHud(false);
        PlayerHud.GetComponent<PlayerHudController>().ShowBackButton(true);
        ButtonSelectorController.Instance.SetHUDNavigation(MenuStates.Store);

        GoogleAnalyticsController.reportStoreScreen();
        GoogleAnalyticsController.reportStoreButtonEvent();
    }

    public void GotoMainMenu()
    {
        GotoMenu(MenuStates.MainMenu);
        SlotMachine.SetActive(false);
		AudioManager.Instance.PlayMusic(0, true);

        ButtonSelectorController.Instance.SelectMachineButton();
        GoogleAnalyticsController.reportMainMenuScreen();
    }

    public void GotoWelcome()
    {
        GotoMenu(MenuStates.Welcome);
        ButtonSelectorController.Instance.SelectWelcomeButton();

		AudioManager.Instance.PlayMusic(16, false);

        GoogleAnalyticsController.reportWelcomeScreen();
    }

    public void GotoDailyBonus()
    {
        GotoMenu(MenuStates.DailyBonus);
		ButtonSelectorController.Instance.SelectDailyBonusSpinButton();

		AudioManager.Instance.PlayMusic(17, false);

		GoogleAnalyticsController.reportDailyBonusScreen();
	}

    public void GotoHelpMenu()
    {
        GotoMenu(MenuStates.HelpMenu);
        SlotMachine.GetComponent<SlotMachineController>().ShowHud(false);
        PlayerHud.GetComponent<PlayerHudController>().ShowBackButton(true);
        ButtonSelectorController.Instance.SetHUDNavigation(MenuStates.HelpMenu);
		ButtonSelectorController.Instance.SelectHelpArrowButton();

        GoogleAnalyticsController.reportHelpScreen();
        GoogleAnalyticsController.reportHelpButtonEvent();
    }

    /// <summary>
    /// Three outcomes in order: the out-of-chips flag forces the thanks popup, an active slot
    /// machine gets its HUD back, and otherwise the main menu opens.
    /// </summary>
    public void GoBack()
    {
        // EXCEPTION: IF OUT OF CHIPS AND PART OF PROMO... SHOW THANKS
        if (GlobalVars.Instance.HACKOUTOFCOINSANDIHAVENTBOUGHTANYTHINGGOTOTHANKSSCREEN == 1)
        {
            ShowThanksForPlaying();
        }
        else if (SlotMachine.activeSelf)
        {
            ClearMenus();
            CurrentMenu = MenuStates.InGame;

            // Restores the in-game view without calling InitSlotMachine, so the current machine
            // state is kept.
            SlotMachine.GetComponent<SlotMachineController>().ShowHud(true);
            PlayerHud.GetComponent<PlayerHudController>().ShowHomeButton(true);
            ButtonSelectorController.Instance.SelectSpinButton();
			ButtonSelectorController.Instance.SetHUDNavigation(MenuStates.InGame);

            GoogleAnalyticsController.reportGameplayScreen();
        }
        else
        {
            GotoMainMenu();
        }
    }

    public void ExitThanksForPlaying()
    {
        // Clearing the flag first keeps a later GoBack from showing the thanks popup again.
        GlobalVars.Instance.HACKOUTOFCOINSANDIHAVENTBOUGHTANYTHINGGOTOTHANKSSCREEN = 0;
        ClearMenus();
        // CurrentMenu is set before ShowThanksPromo, so its popup clearing selects the spin
        // button, which ShowThanksPromo then replaces with its own.
        CurrentMenu = MenuStates.InGame;

        if (!GlobalVars.Instance.ServerError)
        {
            ShowThanksPromo();
        }
        else
        {
            // With a server error the thanks promo is skipped and the game view returns at once.
            HidePopUps();
            SlotMachine.GetComponent<SlotMachineController>().ShowHud(true);
            PlayerHud.GetComponent<PlayerHudController>().ShowHomeButton(true);
            ButtonSelectorController.Instance.SelectSpinButton();
			ButtonSelectorController.Instance.SetHUDNavigation(MenuStates.InGame);

            GoogleAnalyticsController.reportGameplayScreen();
        }
    }

    public void ExitThanksPromo()
    {
        GlobalVars.Instance.HACKOUTOFCOINSANDIHAVENTBOUGHTANYTHINGGOTOTHANKSSCREEN = 0;
        ClearMenus();
        HidePopUps();
        CurrentMenu = MenuStates.InGame;

        SlotMachine.GetComponent<SlotMachineController>().ShowHud(true);
        PlayerHud.GetComponent<PlayerHudController>().ShowHomeButton(true);
        ButtonSelectorController.Instance.SelectSpinButton();
		ButtonSelectorController.Instance.SetHUDNavigation(MenuStates.InGame);

        GoogleAnalyticsController.reportGameplayScreen();
    }

    public void ShowPopUp(PopUpStates popUpState)
    {
        // Only one popup shows at a time through this method; ClearPopUps runs the close logic of
        // the popup being replaced.
        ClearPopUps();
        CurrentPopUp = popUpState;
        PopUpGroup.SetActive(true);
        int current = (int)popUpState;
        Popups[current].SetActive(true);
    }

    /// <summary>
    /// Unlike ShowPopUp, nothing is cleared, so this popup stacks on whatever is open.
    /// </summary>
    public void ShowPopUpNotice(PopUpStates popUpState)
    {
        CurrentPopUp = popUpState;
        PopUpGroup.SetActive(true);
        int current = (int)popUpState;
        Popups[current].SetActive(true);
    }

    public void ClosePopUpNotice()
    {
        int current = (int)PopUpStates.PopUpNotice;
        Popups[current].SetActive(false);
        // The launch promo the notice sat on stays open, with its own close logic, and takes the
        // selection back.
        if (Popups[(int)PopUpStates.PromoSale].activeSelf)
        {
            CurrentPopUp = PopUpStates.PromoSale;
            ButtonSelectorController.Instance.SelectPromoButton();
            return;
        }
        // Without the promo underneath, every popup closes and focus returns to the current menu.
        ClearPopUps();
    }

    private void ClearPopUps()
    {
        for (int i = 0; i < Popups.Length; i++)
        {
            Popups[i].SetActive(false);
        }
        PopUpGroup.SetActive(false);

        // Must run before CurrentPopUp is reset, since the PromoBSale handling reads it.
        SelectButtonAfterPopup();
        CurrentPopUp = PopUpStates.None;
    }

    private void SelectButtonAfterPopup()
    {
        // Welcome, DailyBonus and None match no case, so nothing is selected or reported for them.
        switch (CurrentMenu)
        {
            case MenuStates.MainMenu:
                ButtonSelectorController.Instance.SelectMachineButton();
                GoogleAnalyticsController.reportMainMenuScreen();
                break;
            case MenuStates.Store:
				ButtonSelectorController.Instance.SelectStoreItemButton();
                GoogleAnalyticsController.reportStoreScreen();
                break;
            case MenuStates.HelpMenu:
                ButtonSelectorController.Instance.SelectHelpArrowButton();
                GoogleAnalyticsController.reportHelpScreen();
                break;
            case MenuStates.InGame:
                ButtonSelectorController.Instance.SelectSpinButton();
                GoogleAnalyticsController.reportGameplayScreen();
                break;
        }

        // Closing PromoBSale only arms the flag; the callback fires when the confirmed or failed
        // sale popup closes after it, telling which of the two it was.
        if (CurrentPopUp == PopUpStates.PromoBSale)
        {
            // Trace: ShowPromoBSale, then a purchase opens ConfirmedSale, whose ShowPopUp clears
            // PromoBSale and sets this flag; closing ConfirmedSale then calls
            // PromoCloseCallback(true) and clears the flag.
            HACKPROMOBSALECLOSE = true;
        }
        else if (CurrentPopUp == PopUpStates.ConfirmedSale || CurrentPopUp == PopUpStates.ErrorSale)
        {
            if (HACKPROMOBSALECLOSE)
            {
                HACKPROMOBSALECLOSE = false;
                PromoCloseCallback(CurrentPopUp == PopUpStates.ConfirmedSale);
            }
        }
    }

    public void ShowPromoSale()
    {
        ShowPopUp(PopUpStates.PromoSale);
        // PromoActive is set here and is not cleared by this controller.
        GlobalVars.Instance.PromoActive = true;
        ButtonSelectorController.Instance.SelectPromoButton();
        GoogleAnalyticsController.reportPromoScreen();
    }
    public void ShowPromoMachineSale()
    {
        ShowPopUp(PopUpStates.PromoMachineSale);
        ButtonSelectorController.Instance.SelectPromoMachineButton();
        GoogleAnalyticsController.reportPromoMachineScreen();
    }

    public void ShowOutOfChipsPromo()
    {
        ShowPopUp(PopUpStates.OutOfChipsPromo);
        ButtonSelectorController.Instance.SelectOutOfChipsPromoBuyButton();
    }

    public void ShowPopUpNotice()
    {
        ShowPopUpNotice(PopUpStates.PopUpNotice);
        ButtonSelectorController.Instance.SelectPopUpNoticeButton();
    }
    public void ShowPromoBSale(InternalPromoCallback callback)
    {
        ShowPopUp(PopUpStates.PromoBSale);
        // Stored after ShowPopUp, so a pending close from an earlier PromoBSale that fires inside
        // ShowPopUp still reaches the earlier callback.
        InternalCallback = callback;
        ButtonSelectorController.Instance.SelectPromoBButton();
        GoogleAnalyticsController.reportPromoBScreen();
    }

    public void ShowSettings()
    {
        ShowPopUp(PopUpStates.Settings);
        ButtonSelectorController.Instance.SelectMusicSettingsButton();
        GoogleAnalyticsController.reportSettingsScreen();
        GoogleAnalyticsController.reportSettingsButtonEvent();
    }

    public void ShowLanguages()
    {
        ShowPopUp(PopUpStates.Languages);
        ButtonSelectorController.Instance.SelectlanguageSettingsButton();
    }

    public void ShowMoreGames()
    {
        ShowPopUp(PopUpStates.MoreGames);
        ButtonSelectorController.Instance.SelectMoreGamesBannerButton();
        GoogleAnalyticsController.reportMoreGamesScreen();
        GoogleAnalyticsController.reportMoreGamesButtonEvent();
    }

    public void ShowOutOfChips()
    {
        ShowPopUp(PopUpStates.OutOfChips);
        ButtonSelectorController.Instance.SelectOutOfChipsBuyButton();
        GlobalVars.Instance.GoToThanks = false;
        
        // A value of 1 makes GoBack show the thanks popup until ShowConfirmedSale or an exit from
        // the thanks screens resets it to 0.
        GlobalVars.Instance.HACKOUTOFCOINSANDIHAVENTBOUGHTANYTHINGGOTOTHANKSSCREEN = 1;

        GoogleAnalyticsController.reportOutOfChipsScreen();
        GoogleAnalyticsController.reportOutOfChipsEvent();
    }

    public void ShowThanksForPlaying()
    {
        ShowPopUp(PopUpStates.ThanksForPlaying);
        ButtonSelectorController.Instance.SelectThanksBannerButton();

		GoogleAnalyticsController.reportThanksForPlayingScreen();

		GlobalVars.Instance.GoToThanks = false;
    }

    public void ShowThanksPromo()
    {
        ShowPopUp(PopUpStates.PromoThanks);
        ButtonSelectorController.Instance.SelectPromoThanksButton();

        GoogleAnalyticsController.reportPromoThanksScreen();
    }

    public void ShowConfirmedSale()
    {
        ShowPopUp(PopUpStates.ConfirmedSale);
        ButtonSelectorController.Instance.SelectConfirmedSaleOKButton();

        // Resetting here means a purchase stops GoBack from redirecting to the thanks popup.
        GlobalVars.Instance.HACKOUTOFCOINSANDIHAVENTBOUGHTANYTHINGGOTOTHANKSSCREEN = 0;
    }

    public void ShowErrorSale()
    {
        ShowPopUp(PopUpStates.ErrorSale);
        ButtonSelectorController.Instance.SelectSaleErrorOKButton();
    }

    public void ShowCodeEntry()
    {
        ShowPopUp(PopUpStates.CodeEntry);
        // Only HidePopUps clears this flag; switching to another popup through ShowPopUp leaves it
        // set.
        GlobalVars.Instance.HACKISENTERINGCODE = true;
        ButtonSelectorController.Instance.SelectCodeOKButton();
    }

    public void ShowPrize()
    {
        ShowPopUp(PopUpStates.PrizeRedeem);
        ButtonSelectorController.Instance.SelectPrizeOKButton();
    }

    public void ShowTournamentDetails()
    {
        ShowPopUp(PopUpStates.TournamentDetails);
        ButtonSelectorController.Instance.SelectTournamentDetailsOKButton();
    }

    public void HidePopUps()
    {
        GlobalVars.Instance.HACKISENTERINGCODE = false;
        ClearPopUps();
    }

    /// <summary>
    /// Handler for the store's purchase event; promo products take their amount from the matching
    /// promo settings, and other products parse their amount string.
    /// </summary>
    void MenuController_OnPurchase(string sku, bool success, string error)
    {
        if (success)
        {
            int amount = 0;

            BraneDexIAPStore.BraneDexProduct prod = BraneDexIAPStore.Instance.GetProduct(sku);

            if (prod.ItemType == BraneDexIAPStore.BraneDexProduct.ProductType.PromoSale)
            {
                amount = GlobalVars.Instance.Promo.PromoAmount;
            }
            else if (prod.ItemType == BraneDexIAPStore.BraneDexProduct.ProductType.PromoBSale)
            {
                amount = GlobalVars.Instance.PromoB.PromoAmount;
            }
            else if (prod.ItemType == BraneDexIAPStore.BraneDexProduct.ProductType.OutOfChipsSale)
            {
                amount = GlobalVars.Instance.PromoOOC.PromoAmount;
            }
            else if (prod.ItemType == BraneDexIAPStore.BraneDexProduct.ProductType.SelectMachineSale)
            {
                amount = GlobalVars.Instance.PromoMachine.PromoAmount;
            }
            else
            {
                // int.Parse throws a FormatException when the amount string is not a whole number;
                // "5000" gives "You have purchased 5000 chips!".
                amount = int.Parse(prod.amount);
            }

            SuccessText.text = "You have purchased " + amount.ToString() + " chips!";
            ShowConfirmedSale();
        }
        else
        {
            ShowErrorSale();
        }
    }

    /// <summary>
    /// Runs the stored PromoBSale callback with "ok" on success and "error" otherwise; with no
    /// callback stored nothing happens, and the callback stays stored after the call.
    /// </summary>
    public void PromoCloseCallback(bool success = true)
    {
        if (InternalCallback != null)
        {
            InternalCallback(success, success ? "ok" : "error");
        }
    }

    public MenuStates GetMenuState()
    {
        return CurrentMenu;
    }
    public PopUpStates GetPopUpState()
    {
        return CurrentPopUp;
    }

    public void SetWelcomeState()
    {
        // With CurrentMenu at None, closing popups selects no button and reports no screen.
        CurrentMenu = MenuStates.None;
    }
}
