/*
 * Keeps the EventSystem selection on a useful UI button for remote or controller navigation while
 * GlobalVars.Instance.FIRETV is set. Each frame, Update reads Escape, arrow and InControl stick or
 * d-pad presses and, based on the current pop-up, slot machine and menu state, calls close, back
 * or navigation methods on MenuController, SlotMachineController and HelpMenuController. Every
 * Select method goes through ButtonSelect, which records the button in LastButton and applies the
 * selection one frame later. SetHUDNavigation and SetGameOnNavigation rewire the explicit
 * Navigation links of shared HUD buttons as screens change. When the flag is off, the selection is
 * cleared every frame instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using InControl;

public class ButtonSelectorController : MonoBehaviour {

	/// <summary>
	/// Set in Awake and returned by Instance, so it holds whichever instance ran Awake last and is
	/// null before any has.
	/// </summary>
	public static ButtonSelectorController _instance;

	public Button WelcomeButton;
	public Button MachineButton;
	public Button StoreItemButton;
	public Button SpinButton;
	public Button PromoButton;
	public Button PromoBButton;  
	public Button PromoMachineButton;
	public Button PromoThanksButton;
	public Button PopupNoticeButton;
	public Button MusicSettingsButton;
	public Button LanguageSettingsButton;
	public Button MoreGamesBannerButton;
	public Button ThanksBannerButton;
	public Button OutOfChipsBuyButton; 
	public Button OutOfChipsPromoBuyButton;
	public Button ConfirmedSaleOKButton;
	public Button SaleErrorOKButton;
	public Button HelpLeftArrowButton;
	public Button HelpRightArrowButton;
	public Button DailyBonusSpinButton;
	public Button CollectDailyBonusButton;
	public Button LevelUpCloseButton;
	public Button FreeSpinResultsCloseButton;
	public Button UnlockMachineButton;
	public Button CodeOKButton;
	public Button PrizeOKButton;
	public Button TournamentDetailsOKButton;
	public Button SettingsButton;
	public Button BackButton;
	public Button HomeButton;
	public Button HelpButton;
	public MenuController MenuSystem;
	public SlotMachineController SlotMachineSystem;
	public HelpMenuController HelpMenu;
	public EventSystem eventSystem;

	/// <summary>
	/// Kept so that SelectLastButton can restore the selection after a click leaves nothing
	/// selected.
	/// </summary>
	private Button LastButton;
	public Button GameHome;
	public Button GameHelp;
	public Button GameOnButton;

	public static ButtonSelectorController Instance {
		get { return _instance; }
	}

	void Awake() {
		_instance = this;
	}

	// Update is called once per frame
	void Update () {

		// Only the first matching branch runs. An open pop-up takes priority over the slot machine
		// state, which takes priority over the menu state, so Escape with a pop-up open never
		// closes a level-up screen behind it.
		if ( GlobalVars.Instance.FIRETV ) {
			if ( MenuSystem.GetPopUpState() != MenuController.PopUpStates.None ) {
				if ( Input.GetKeyDown(KeyCode.Escape) ) {
					// The notice pop-up has its own close call. Any other pop-up is hidden with
					// the rest, and in the help menu HelpMenu is also told it is leaving settings,
					// matching SettingsExit.
					if ( MenuSystem.GetPopUpState() == MenuController.PopUpStates.PopUpNotice ) {
						MenuSystem.ClosePopUpNotice();
					}
					else {
						MenuSystem.HidePopUps();
						if ( MenuSystem.GetMenuState() == MenuController.MenuStates.HelpMenu ) {
							HelpMenu.LeavingSettings();
						}
					}
				}
			}
			else if ( SlotMachineSystem.GetMachineState() == SlotMachineController.SlotMachineState.LevelUp ) {
				if ( Input.GetKeyDown(KeyCode.Escape) ) {
					SlotMachineSystem.CloseLevelUp(true);
				}
			}
			else if ( SlotMachineSystem.GetMachineState() == SlotMachineController.SlotMachineState.FreeSpinsResults ) {
				if ( Input.GetKeyDown(KeyCode.Escape) ) {
					SlotMachineSystem.CloseFreeSpinsResults();
				}
			}
			else if ( MenuSystem.GetMenuState() == MenuController.MenuStates.Welcome ) {
				// The first Up press on the welcome screen wires the HUD links for the main menu.
				// It does not change the menu state itself.
				if ( Input.GetKeyDown(KeyCode.UpArrow) || InputManager.ActiveDevice.LeftStickUp.WasPressed || InputManager.ActiveDevice.DPadUp.WasPressed ) {
					ButtonSelectorController.Instance.SetHUDNavigation(MenuController.MenuStates.MainMenu);
				}
			}
			else if ( MenuSystem.GetMenuState() == MenuController.MenuStates.HelpMenu ) {
				if ( Input.GetKeyDown(KeyCode.Escape) ) {
					MenuSystem.GoBack();
				}
			}
			else if ( MenuSystem.GetMenuState() == MenuController.MenuStates.Store ) {
				if ( Input.GetKeyDown(KeyCode.Escape) ) {
					MenuSystem.GoBack();
				}
			}
			else if ( MenuSystem.GetMenuState() == MenuController.MenuStates.InGame ) {
				// While this flag is on, the spin button is reselected every frame, and each call
				// starts a new SelectButtonLater coroutine.
				if ( SlotMachineSystem.HACK_FOR_FIRETV_NAVIGATION ) {
					SelectSpinButton();
				}
			}
		}

		// Clearing the selection every frame keeps buttons from showing a selected state. This is
		// skipped while HACKISENTERINGCODE is set, so the selection is left as it is.
		if ( !GlobalVars.Instance.FIRETV ) {
			if ( !GlobalVars.Instance.HACKISENTERINGCODE ) {
				EventSystem.current.SetSelectedGameObject(null);
			}
		}


		// Outside the Loading state, a mouse click that leaves nothing selected puts the selection
		// back on the last button, so directional input has a starting point again.
		if ( GlobalVars.Instance.FIRETV && MenuSystem.GetMenuState() != MenuController.MenuStates.Loading ) {

			if (eventSystem.currentSelectedGameObject == null) {

				if ( Input.GetMouseButtonDown(0) ) {
					SelectLastButton();
				}
			}
		}
	}

	/// <summary>
	/// When the flag is off this does nothing, so every Select method is a no-op. LastButton is
	/// updated at once, even though the selection itself is applied a frame later.
	/// </summary>
	void ButtonSelect(Button targetButton) {

		if ( GlobalVars.Instance.FIRETV ) {
			StartCoroutine(SelectButtonLater(targetButton));
			LastButton = targetButton;
		}
	}

	/// <summary>
	/// Clearing the selection before setting it makes the EventSystem treat targetButton as a new
	/// selection, even if it was already selected.
	/// </summary>
	IEnumerator SelectButtonLater(Button targetButton) {
		yield return null;

		EventSystem.current.SetSelectedGameObject(null);
		EventSystem.current.SetSelectedGameObject(targetButton.gameObject);
		Debug.Log("Button log targetButton " + targetButton.name);
	}

	public void SelectLastButton() {

		if ( LastButton != null ) {
			Debug.Log("Button log SelectLastButton " + LastButton.name);
			ButtonSelect(LastButton);
		}
	}

	public void SelectWelcomeButton() {
		ButtonSelect(WelcomeButton);

	}
	/// <summary>
	/// Records the machine's Button and makes it LastButton without selecting it. If the object has
	/// no Button, MachineButton becomes null and SelectMachineButton skips it.
	/// </summary>
	public void SetMachineSelectButton(GameObject machine) {
		MachineButton = machine.GetComponent<Button>();
		LastButton = MachineButton;
	}

	/// <summary>
	/// The first Button found in the hierarchy of the given object becomes the store entry. The
	/// object must contain at least one Button.
	/// </summary>
	public void SetStoreSelectButton(GameObject store) {
		Button [] store_ary = store.GetComponentsInChildren<Button>();
		StoreItemButton = store_ary[0];
	}

	public void SelectMachineButton() {
		if ( MachineButton != null ) {
			ButtonSelect(MachineButton);
		}
	}

	public void SelectStoreItemButton() {
		if ( StoreItemButton != null ) {
			ButtonSelect(StoreItemButton);
		}
	}

	public void SelectSpinButton() {
		ButtonSelect(SpinButton);
	}

	public void SelectPromoButton() {
		ButtonSelect(PromoButton);
	}

	public void SelectPromoBButton() {
		ButtonSelect(PromoBButton);
	}

	public void SelectPromoMachineButton() {
		ButtonSelect(PromoMachineButton);
	}

	public void SelectPromoThanksButton() {
		ButtonSelect(PromoThanksButton);
	}

	public void SelectPopUpNoticeButton() {
		ButtonSelect(PopupNoticeButton);
	}

	public void SelectMusicSettingsButton() {
		ButtonSelect(MusicSettingsButton);
	}

	public void SelectlanguageSettingsButton() {
		ButtonSelect(LanguageSettingsButton);
	}

	public void SelectMoreGamesBannerButton() {
		ButtonSelect(MoreGamesBannerButton);
	}

	public void SelectThanksBannerButton() {
		ButtonSelect(ThanksBannerButton);
	}

	public void SelectOutOfChipsBuyButton() {
		ButtonSelect(OutOfChipsBuyButton);
	}

	public void SelectOutOfChipsPromoBuyButton() {
		ButtonSelect(OutOfChipsPromoBuyButton);
	}

	public void SelectConfirmedSaleOKButton() {
		ButtonSelect(ConfirmedSaleOKButton);
	}

	public void SelectSaleErrorOKButton() {
		ButtonSelect(SaleErrorOKButton);
	}

	/// <summary>
	/// Always selects the right arrow. The left arrow is reached only through the navigation links
	/// set in SetHUDNavigation.
	/// </summary>
	public void SelectHelpArrowButton(){
		ButtonSelect(HelpRightArrowButton);
	}

	public void SelectDailyBonusSpinButton(){
		ButtonSelect(DailyBonusSpinButton);
	}

	public void SelectCollectDailyBonusButton(){
		ButtonSelect(CollectDailyBonusButton);
	}

	public void SelectLevelUpCloseButton(){
		ButtonSelect(LevelUpCloseButton);
	}

	public void SelectFreeSpinResultsCloseButton(){
		ButtonSelect(FreeSpinResultsCloseButton);
	}

	public void SelectUnlockMachineButton(){
		ButtonSelect(UnlockMachineButton);
	}

	public void SelectCodeOKButton(){
		ButtonSelect(CodeOKButton);
	}

	public void SelectPrizeOKButton(){
		ButtonSelect(PrizeOKButton);
	}

	public void SelectTournamentDetailsOKButton(){
		ButtonSelect(TournamentDetailsOKButton);
	}

	/// <summary>
	/// Navigation is a struct, so the copies are edited here and assigned back at the end. Without
	/// those assignments every change would be lost. Menu states with no case still have their
	/// unchanged links written back. For example, InGame sends Down from Settings to Spin and Left
	/// to Help.
	/// </summary>
	public void SetHUDNavigation(MenuController.MenuStates menuState) {

		Navigation settingsNav = SettingsButton.navigation;
		Navigation backNav = BackButton.navigation;

		switch ( menuState ) {
		case MenuController.MenuStates.MainMenu:
			settingsNav.selectOnDown = MachineButton;
			settingsNav.selectOnLeft = MachineButton;
			break;
		
		case MenuController.MenuStates.Store:
			if ( StoreItemButton != null ) {
				settingsNav.selectOnDown = StoreItemButton;
				settingsNav.selectOnLeft = BackButton;
				backNav.selectOnRight = SettingsButton;
				backNav.selectOnDown = StoreItemButton;
				// The store item's own links are copied and written back here, because only
				// Settings and Back are assigned at the end.
				Navigation storeNav = StoreItemButton.navigation;
				storeNav.selectOnUp = SettingsButton;
				StoreItemButton.navigation = storeNav;
			}
			break;

		case MenuController.MenuStates.InGame:
			settingsNav.selectOnDown = SpinButton;
			settingsNav.selectOnLeft = HelpButton;
			break;

		case MenuController.MenuStates.HelpMenu:
			settingsNav.selectOnLeft = BackButton;
			settingsNav.selectOnDown = HelpRightArrowButton;
			backNav.selectOnRight = SettingsButton;
			backNav.selectOnDown = HelpLeftArrowButton;
			break;
		}

		SettingsButton.navigation = settingsNav;
		BackButton.navigation = backNav;

	}

	/// <summary>
	/// SettingsEnter and SettingsExit only notify HelpMenu while the menu state is HelpMenu.
	/// </summary>
	public void SettingsEnter() {

		if ( MenuSystem.GetMenuState() == MenuController.MenuStates.HelpMenu ) {
			HelpMenu.GoingToSettings();
		}
	}

	public void SettingsExit() {

		if ( MenuSystem.GetMenuState() == MenuController.MenuStates.HelpMenu ) {
			HelpMenu.LeavingSettings();
		}
	}

	/// <summary>
	/// When showGameOn is true, GameOnButton sits between Home and Help vertically; otherwise Home
	/// and Help link directly. Only Home's down link and Help's up link change, and GameOnButton's
	/// own links are left alone.
	/// </summary>
	public void SetGameOnNavigation(bool showGameOn) {

		Navigation homeNav, helpNav;

		if ( showGameOn ) {
			homeNav = GameHome.navigation;
			homeNav.selectOnDown = GameOnButton;
			GameHome.navigation = homeNav;

			helpNav = GameHelp.navigation;
			helpNav.selectOnUp = GameOnButton;
			GameHelp.navigation = helpNav;
		}
		else {
			homeNav = GameHome.navigation;
			homeNav.selectOnDown = GameHelp;
			GameHome.navigation = homeNav;

			helpNav = GameHelp.navigation;
			helpNav.selectOnUp = GameHome;
			GameHelp.navigation = helpNav;
		}
	}
}
