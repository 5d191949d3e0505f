// The engine's part of the start: the three scenes the game loads, built from its real classes
// with the references, prefabs and button calls a Unity scene file would hold. Art and sound are
// blank placeholders; the play tables, level table and texts come from src/Data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each builder assigns real references first and calls Fill afterwards, because Fill only touches
/// fields that are still null.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Reads a file from the Data folder beside the running program; a missing file throws.
	/// </summary>
	static string Data(string file) { return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file)); }

	/// <summary>
	/// Drops the first line as a header, along with any empty lines: "key\tenglish\nTitle\tSlots\n"
	/// gives the single row "Title\tSlots".
	/// </summary>
	static string[] Rows(string file) { return Data(file).Split('\n').Skip(1).Where(r => r != "").ToArray(); }

	/// <summary>
	/// These names are the ones passed to EngineLoop.LoadScene; Program.Start loads "Splash" and
	/// then waits for "Main".
	/// </summary>
	public static void Register()
	{
		EngineLoop.RegisterScene("Splash", Splash);
		EngineLoop.RegisterScene("Preload", Preload);
		EngineLoop.RegisterScene("Main", MainScene);
	}

	/// <summary>
	/// SetParent with false keeps the local position as set, not the world one. Objects created
	/// inactive stay out of Program's Find and Screen until something activates them.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	static Text Label(string name, GameObject parent, string text = "")
	{
		Text t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	/// <summary>
	/// The listener stores a method name on target plus fixed arguments, the form a scene file uses
	/// for an OnClick entry, so the call is made by name when the button is clicked.
	/// </summary>
	static Button Btn(string name, GameObject parent, UnityEngine.Object target, string method, params object[] args)
	{
		Button b = Add<Button>(name, parent);
		b.onClick.AddPersistentListener(target, method, args);
		return b;
	}

	/// <summary>
	/// Makes a sprite that is only a name; Screen prints that name in brackets for an enabled
	/// Image.
	/// </summary>
	static Sprite Art(string name) { return new Sprite { name = name }; }

	/// <summary>
	/// Gives a component what a blank scene would: empty arrays and lists, and blank child objects,
	/// named after the fields, for the UI references left unset.
	/// </summary>
	static T Fill<T>(T c) where T : Component
	{
		// Visits only public instance fields.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			// Leaves alone any field that already holds a value or is marked NonSerialized. A
			// reference assigned only after Fill would first get a blank child here.
			if (f.GetValue(c) != null || f.IsDefined(typeof(NonSerializedAttribute))) continue;
			// Arrays become length zero and IList types come from their parameterless constructor.
			// GameObject and RectTransform fields get a child named after the field, and fields of
			// UnityEngine component types get such a child carrying that component. Any other type
			// stays null.
			if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
			else if (typeof(IList).IsAssignableFrom(t)) f.SetValue(c, Activator.CreateInstance(t));
			else if (t == typeof(GameObject)) f.SetValue(c, Obj(f.Name, c.gameObject));
			else if (t == typeof(RectTransform)) f.SetValue(c, Obj(f.Name, c.gameObject).transform);
			else if (typeof(Component).IsAssignableFrom(t) && t.Namespace?.StartsWith("UnityEngine") == true) f.SetValue(c, Obj(f.Name, c.gameObject).AddComponent(t));
		}
		return c;
	}

	static void Splash()
	{
		// The splashscript object gets one child label reading "Slots".
		Label("Title", Add<splashscript>("Splash").gameObject, "Slots");
	}

	static void Preload()
	{
		// One GameManager object carries the globals, server controller, store and analytics
		// components together.
		GameObject manager = Obj("GameManager");
		GlobalVars globals = manager.AddComponent<GlobalVars>();
		string server = Environment.GetEnvironmentVariable("SLOTS_SERVER");
		// When SLOTS_SERVER is set and not empty, it replaces both the static admin file base and
		// this instance's promo base; otherwise the values GlobalVars starts with stay.
		if (!string.IsNullOrEmpty(server))
		{
			GlobalVars.ADMIN_FILE_URL_BASE = server;
			globals.PromoDataURLBase = server;
		}
		ServerController serverController = manager.AddComponent<ServerController>();
		manager.AddComponent<BraneDexIAPStore>();
		manager.AddComponent<GoogleAnalyticsController>();

		LanguageManager languages = Add<LanguageManager>("LanguageManager");
		// Each row after the header needs at least six tab-separated fields, mapped in column
		// order to the six Text fields; a shorter row throws IndexOutOfRangeException.
		languages.texts = Rows("texts.tsv").Select(r => r.Split('\t')).Select(f => new LanguageManager.Text
		{
			key = f[0], english = f[1], french = f[2], german = f[3], portugese = f[4], spanish = f[5]
		}).ToArray();
		Add<InControlPrefab>("InControl");
		// Fill gives the highlight manager blank values for every public field it leaves unset.
		Fill(Add<HighlightManager>("HighlightManager"));

		LoadScreenController load = Add<LoadScreenController>("LoadScreen");
		// The load screen's next scene is "Main" and its duration half a second, and it gets the
		// same server controller that sits on GameManager.
		load.nextScene = "Main";
		load.duration = 0.5f;
		load.serverController = serverController;
		load.LoadingText = Label("LoadingText", load.gameObject, "Loading...").gameObject;
		// The version and network error menus both start inactive, each with a message label and a
		// button that calls back into the load screen by method name.
		load.VersionMenu = Obj("VersionMenu", load.gameObject, false);
		Label("VersionMessage", load.VersionMenu, "A new version is available.");
		load.VersionButton = Btn("UpdateButton", load.VersionMenu, load, "GotoVersionStore");
		load.NetworkErrorMenu = Obj("NetworkErrorMenu", load.gameObject, false);
		Label("NetworkErrorMessage", load.NetworkErrorMenu, "Network error.");
		load.NetworkErrorButton = Btn("NetworkErrorButton", load.NetworkErrorMenu, load, "ClickedNetworkErrorButton");
	}

	static SlotMachineData[] LoadMachines()
	{
		// Each machines.csv row holds a theme name, a GameType name, a max line count and, for
		// slot games, a symbol file name. Enum.Parse needs "SlotMachine" or "PokerHand" spelled
		// exactly, and poker rows never read the fourth field.
		return Rows("machines.csv").Select(r => r.Split(',')).Select(f =>
		{
			var m = ScriptableObject.CreateInstance<SlotMachineData>();
			m.ThemeName = f[0];
			m.gameType = Enum.Parse<GameType>(f[1]);
			m.MaxLine = int.Parse(f[2]);
			// Names the theme icon after the theme.
			m.ThemeIcon = Art(f[0]);
			if (m.gameType == GameType.PokerHand)
			{
				m.Special1 = "Poker";
				// Builds 52 cards: i % 13 picks the value and i / 13 the suit, so i = 14 gives
				// value 1, suit 1 and the icon "3 of " followed by that suit's name.
				m.Symbols = Enumerable.Range(0, 52).Select(i => new SlotMachineData.SymbolInfo
				{
					value = (Value)(i % 13), suit = (Suit)(i / 13), Icon = Art("2 3 4 5 6 7 8 9 10 J Q K A".Split(' ')[i % 13] + " of " + (Suit)(i / 13))
				}).ToArray();
			}
			else
			{
				// Uses the symbol file twice: its full text becomes the machine's CSV data, and
				// each row after its header adds one symbol whose icon is named after the row's
				// first comma field.
				m.CSVData = new TextAsset(Data(f[3]));
				m.Symbols = Rows(f[3]).Select(s => new SlotMachineData.SymbolInfo { Icon = Art(s.Split(',')[0]) }).ToArray();
			}
			return m;
		}).ToArray();
	}

	static PromoController Promo(string name, GameObject popups, MenuController menu)
	{
		// The promo popup starts inactive under the popup group, with an image, a labelled button
		// calling OnPromoButtonClicked and a close button calling PromoClose.
		PromoController promo = Add<PromoController>(name, popups, false);
		promo.MenuSystem = menu;
		promo.PromoImage = Add<Image>(name + "Image", promo.gameObject);
		promo.PromoButton = Btn(name + "Button", promo.gameObject, promo, "OnPromoButtonClicked");
		promo.PromoButtonText = Label(name + "ButtonText", promo.PromoButton.gameObject);
		Btn(name + "CloseButton", promo.gameObject, promo, "PromoClose");
		return promo;
	}

	static void MainScene()
	{
		// Creates the EventSystem before anything selectable, and the button selector is given it.
		GameObject eventSystemObject = Obj("EventSystem");
		EventSystem eventSystem = eventSystemObject.AddComponent<EventSystem>();
		ButtonSelectorController selector = Add<ButtonSelectorController>("ButtonSelector");
		selector.eventSystem = eventSystem;

		GameObject audio = Obj("AudioManager");
		audio.AddComponent<AudioSource>();
		AudioManager audioManager = audio.AddComponent<AudioManager>();
		// Adds blank clips: 17 sounds and 18 music tracks, with each music track given a 60-second
		// length.
		audioManager.Sounds = Enumerable.Range(0, 17).Select(i => new AudioClip { name = "sound " + i }).ToArray();
		audioManager.Music = Enumerable.Range(0, 18).Select(i => new AudioClip { name = "music " + i, length = 60f }).ToArray();
		audioManager.DoRamping = true;

		MenuController menu = Add<MenuController>("MenuController");
		selector.MenuSystem = menu;
		Machines machines = Add<Machines>("Machines");
		machines.MachinesData = LoadMachines();
		// One chip flight at the root, shared by the welcome screen and the daily bonus below.
		ChipFly bonusChips = ChipFlight("BonusChips", null);

		// The player's HUD, always on top.
		PlayerHudController hud = Add<PlayerHudController>("PlayerHud");
		// The menu controller holds the HUD's object rather than its controller.
		menu.PlayerHud = hud.gameObject;
		hud.MenuSystem = menu;
		hud.HomeButton = Btn("HomeButton", hud.gameObject, hud, "GotoMainMenu").gameObject;
		hud.BackButton = Btn("BackButton", hud.gameObject, hud, "GoBack").gameObject;
		selector.SettingsButton = Btn("SettingsButton", hud.gameObject, hud, "ShowSettings");
		Btn("LanguagesButton", hud.gameObject, hud, "ShowLanguages");
		// Fill runs after the home and back buttons are set, so it keeps them; the selector then
		// takes their Button components.
		Fill(hud);
		selector.HomeButton = hud.HomeButton.GetComponent<Button>();
		selector.BackButton = hud.BackButton.GetComponent<Button>();

		// The slot machine, its HUD, overlays and animations.
		SlotMachineController slot = Add<SlotMachineController>("SlotMachine", null, false);
		GameObject machine = slot.gameObject;
		menu.SlotMachine = machine;
		selector.SlotMachineSystem = slot;
		slot.MenuSystem = menu;
		slot.MachinesObject = machines;
		slot.LevelSystem = Add<VIPLevelController>("LevelSystem", machine);
		// The level system reads its table from levels.csv.
		slot.LevelSystem.ImportData = new TextAsset(Data("levels.csv"));
		// Builds five reels, Reel1 to Reel5, with MaxSpinTime of 1 + 0.25 × i: 1.25 s for the
		// first and 2.25 s for the fifth.
		slot.SlotWheels = Enumerable.Range(1, 5).Select(i =>
		{
			WheelController wheel = Add<WheelController>("Reel" + i, machine);
			wheel.SpinCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
			wheel.MaxSpinTime = 1f + 0.25f * i;
			wheel.MaxSpinStoppingTime = 0.5f;
			// Gives each reel five SpriteRenderer children; Screen prints these as that reel's
			// column.
			wheel.Icons = Enumerable.Range(1, 5).Select(j => Add<SpriteRenderer>("Reel" + i + "Icon" + j, wheel.gameObject).gameObject).ToArray();
			return wheel;
		}).ToArray();
		slot.WinLines = Add<WinLineController>("WinLines", machine);
		slot.WinLines.BetLines = Enumerable.Range(1, 9).Select(i => Label("WinLine" + i, slot.WinLines.gameObject, "Line " + i + " wins").gameObject).ToArray();
		slot.WinningChipAnim = ChipFlight("WinningChips", machine);

		GameObject overlays = slot.GameOverlays = Obj("GameOverlays", machine);
		slot.BetText = Label("Bet", overlays);
		slot.LinesText = Label("Lines", overlays);
		slot.TotalBetText = Label("TotalBet", overlays);
		slot.LastWinText = Label("LastWin", overlays);
		SpinButtonController spin = Add<SpinButtonController>("SpinButton", overlays);
		// The spin object also gets a Button for the selector, and its SpinButton field points at
		// its own object.
		selector.SpinButton = spin.gameObject.AddComponent<Button>();
		spin.SlotMachine = slot;
		spin.SpinButton = spin.gameObject;
		spin.ButtonText = Label("SpinText", spin.gameObject, "SPIN");
		spin.AutoSpinText = Label("AutoSpinText", spin.gameObject, "Hold for auto spin").gameObject;
		Fill(spin);
		// These two fields exist only after Fill(spin), so they can be disabled only after that
		// call; both start hidden.
		spin.FreeSpinsText.enabled = false;
		spin.Overlay.enabled = false;
		GameObject payouts = Obj("PayoutsScreen", machine, false);
		// The payouts button calls SetActive(true) on the payouts object directly, and the help
		// button is stored in both selector fields.
		slot.ButtonsToDisable = new[]
		{
			Btn("BetUpButton", overlays, slot, "BetIncrease"),
			Btn("BetDownButton", overlays, slot, "BetDecrease"),
			Btn("LinesUpButton", overlays, slot, "LinesIncrease"),
			Btn("LinesDownButton", overlays, slot, "LinesDecrease"),
			Btn("MaxBetButton", overlays, slot, "MaxBetPressed"),
			Btn("PayoutsButton", overlays, payouts, "SetActive", true),
			selector.HelpButton = selector.GameHelp = Btn("GameHelpButton", overlays, menu, "GotoHelpMenu"),
		};
		// Leaves the simulator button out of ButtonsToDisable.
		Btn("SimulatorButton", overlays, slot, "ShowDebugSimulator");

		PayoutsScreenController payoutsScreen = payouts.AddComponent<PayoutsScreenController>();
		payoutsScreen.Machine = machines;
		// Adds nine inactive payout items, each with an icon and five text labels.
		payoutsScreen.PayoutObjects = Enumerable.Range(1, 9).Select(i =>
		{
			PayoutsItem item = Add<PayoutsItem>("Payout" + i, payouts, false);
			item.Icon = Add<Image>("Payout" + i + "Icon", item.gameObject);
			item.PayoutTexts = Enumerable.Range(1, 5).Select(j => Label("Payout" + i + "Text" + j, item.gameObject)).ToList();
			return item;
		}).ToList();
		// Adds line pictures for 1, 3, 6 and 9 lines; each sprite name comes from the object name,
		// so "PayoutLines6" gets "6 pay lines".
		payoutsScreen.Lines = new[] { 1, 3, 6, 9 }.Select(n => Add<Image>("PayoutLines" + n, payouts, false)).Select(i =>
		{
			i.sprite = Art(i.name.Replace("PayoutLines", "") + " pay lines");
			return i.gameObject;
		}).ToArray();
		// Closing calls SetActive(false) on the same object that the payouts button activates.
		Btn("PayoutsCloseButton", payouts, payouts, "SetActive", false);

		slot.GameAnimations = Obj("GameAnimations", machine);
		slot.FreeSpinsAnim = Add<FreeSpinsAnimController>("FreeSpinsAnim", slot.GameAnimations).gameObject;
		// Makes one label for each free spin count: 5, 10 and 15.
		slot.FreeSpinsAnim.GetComponent<FreeSpinsAnimController>().SpinsNumbers = new[] { 5, 10, 15 }.Select(n => Label("FreeSpins" + n, slot.FreeSpinsAnim, n + " FREE SPINS!").gameObject).ToArray();
		// Sets the animation times: 2 s for free spins and for a big win, 3 s for a huge win.
		slot.FreeSpinsAnimTime = 2f;
		slot.BigWinAnim = Label("BigWin", slot.GameAnimations, "BIG WIN!").gameObject;
		slot.BigWinAnimTime = 2f;
		slot.HugeWinAnim = Label("HugeWin", slot.GameAnimations, "HUGE WIN!").gameObject;
		slot.HugeWinAnimTime = 3f;

		FreeSpinsResultsController freeSpinResults = Add<FreeSpinsResultsController>("FreeSpinResults", machine, false);
		freeSpinResults.FreeSpinsInfo = Label("FreeSpinsInfo", freeSpinResults.gameObject);
		slot.FreeSpinResultsScreen = freeSpinResults.gameObject;
		selector.FreeSpinResultsCloseButton = Btn("FreeSpinResultsCloseButton", freeSpinResults.gameObject, slot, "CloseFreeSpinsResults");

		LevelUpController levelUp = Add<LevelUpController>("LevelUp", machine, false);
		slot.LevelUpScreen = levelUp.gameObject;
		Label("LevelUpTitle", levelUp.gameObject, "LEVEL UP!");
		levelUp.RewardParent = Obj("Rewards", levelUp.gameObject);
		levelUp.NotRewardedParent = Obj("NotRewarded", levelUp.gameObject, false);
		// Each reward is an object under the inactive NotRewarded parent with one text child. The
		// lambda returns the label's parent, so Rewards holds RewardMaxBet, RewardMachine and
		// RewardChips themselves, and only RewardMachine gets text.
		levelUp.Rewards = new[] { "RewardMaxBet", "RewardMachine", "RewardChips" }.Select(n => Label(n + "Text", Obj(n, levelUp.NotRewardedParent), n == "RewardMachine" ? "New machine unlock!" : "").transform.parent.gameObject).ToArray();
		levelUp.MachineButtons = Obj("MachineButtons", levelUp.gameObject);
		// Both buttons call CloseLevelUp, one passing false and the other true.
		selector.UnlockMachineButton = Btn("UnlockMachineButton", levelUp.MachineButtons, slot, "CloseLevelUp", false);
		selector.LevelUpCloseButton = Btn("LevelUpCloseButton", levelUp.gameObject, slot, "CloseLevelUp", true);
		Fill(levelUp);
		slot.PrizeClaimScreen = Obj("PrizeClaim", machine, false);

		// The simulator object is active itself, but it sits inside the inactive machine.
		SimulatorController simulator = Add<SimulatorController>("DebugSimulator", machine);
		slot.DebugSimulator = simulator.gameObject;
		simulator.SMTest = slot;
		simulator.RunButton = Btn("RunButton", simulator.gameObject, simulator, "RunSimulation").gameObject;
		simulator.SpinTillDoneButton = Btn("RunTillDoneButton", simulator.gameObject, simulator, "RunTillDoneSimulation").gameObject;
		Btn("SimulatorCloseButton", simulator.gameObject, simulator, "CloseSimulator");
		Fill(simulator);

		// The menus, in MenuStates order.
		ChooseMachineController chooser = Add<ChooseMachineController>("MainMenu", null, false);
		GameObject main = chooser.gameObject;
		chooser.MenuSystem = menu;
		chooser.SlotMachineSystem = slot;
		chooser.MachinesObject = machines;
		chooser.SettingsButton = selector.SettingsButton;
		chooser.StoreButton = Btn("StoreButton", main, menu, "GotoStore");
		Btn("HelpButton", main, menu, "GotoHelpMenu");
		chooser.MoreGamesButton = Btn("MoreGamesButton", main, menu, "ShowMoreGames");
		Btn("CodeButton", main, menu, "ShowCodeEntry");
		chooser.MachinesToUnlock = Label("MachinesToUnlock", main).gameObject;
		chooser.ScrollView = Add<ScrollRect>("MachineList", main);
		// The scroll view's own object serves as its content.
		chooser.ScrollViewContent = chooser.ScrollView.gameObject;
		// Only the more-games button is listed for deactivation on a network error.
		menu.ButtonsToDeactivateOnNetworkError = new List<GameObject> { chooser.MoreGamesButton.gameObject };

		// Makes the machine card prefab, 300 by 400, whose Button calls Clicked on its own
		// controller. Fill must run before the lock image's sprite is set, because Fill creates
		// LockImage.
		GameObject card = EngineLoop.MakePrefab(new GameObject("MachineCard"));
		((RectTransform)card.transform).sizeDelta = new Vector2(300, 400);
		MachinePrefabController cardController = card.AddComponent<MachinePrefabController>();
		card.AddComponent<Button>().onClick.AddPersistentListener(cardController, "Clicked");
		card.AddComponent<OnSelectSound>().isMachine = true;
		Fill(cardController).LockImage.sprite = Art("lock");
		chooser.MachinePrefab = card;

		StoreController store = Add<StoreController>("Store", null, false);
		store.ScrollViewContent = Obj("StoreList", store.gameObject);
		store.MenuSystem = menu;
		store.BackButton = selector.BackButton;
		store.SettingsButton = selector.SettingsButton;
		store.StorePrefab = StoreItem("StoreItem");
		// Both store prefabs come from StoreItem and differ only in name.
		store.StoreSalePrefab = StoreItem("StoreSaleItem");

		HelpMenuController help = Add<HelpMenuController>("HelpMenu", null, false);
		help.BackButton = selector.BackButton;
		// Makes two help pages, each carrying an Animator.
		help.HelpScreens = Enumerable.Range(1, 2).Select(i => Add<Animator>("HelpPage" + i, help.gameObject).gameObject).ToList();
		// Every public field whose name starts with "menu" gets a label named after it. The label
		// goes on page one when the name starts with "menu1" and on page two otherwise, so a
		// "menu10" prefix also lands on page one.
		foreach (FieldInfo f in typeof(HelpMenuController).GetFields().Where(f => f.Name.StartsWith("menu")))
		{
			f.SetValue(help, Label(f.Name, help.HelpScreens[f.Name.StartsWith("menu1") ? 0 : 1]));
		}
		selector.HelpLeftArrowButton = help.LeftArrow = Btn("HelpLeftArrow", help.gameObject, help, "LeftArrowClicked");
		// The left arrow starts hidden.
		help.LeftArrow.gameObject.SetActive(false);
		selector.HelpRightArrowButton = help.RightArrow = Btn("HelpRightArrow", help.gameObject, help, "RightArrowClicked");
		selector.HelpMenu = help;

		WelcomeScreenController welcome = Add<WelcomeScreenController>("Welcome", null, false);
		welcome.ChipsText = Label("ChipsText", welcome.gameObject);
		welcome.MenuSystem = menu;
		welcome.BonusChipAnimation = bonusChips;
		selector.WelcomeButton = Btn("CollectButton", welcome.gameObject, welcome, "OKClicked");
		welcome.CollectButton = selector.WelcomeButton.gameObject;

		DailyBonusController bonus = Add<DailyBonusController>("DailyBonus", null, false);
		bonus.MenuSystem = menu;
		bonus.BonusChipAnimation = bonusChips;
		bonus.WheelCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
		// Amounts and odds pair by index with the eight segment labels below, and the odds add up
		// to 100 (30+15+20+8+15+4+7+1).
		bonus.WheelWinAmounts = new[] { 1000, 2500, 1500, 5000, 2000, 10000, 3000, 25000 };
		bonus.WheelWinOdds = new[] { 30, 15, 20, 8, 15, 4, 7, 1 };
		bonus.Wheel = Obj("Wheel", bonus.gameObject);
		bonus.WinTexts = Enumerable.Range(1, 8).Select(i => Label("Segment" + i, bonus.Wheel)).ToArray();
		bonus.IntroText = Label("IntroText", bonus.gameObject, "Spin the wheel for your daily bonus!").gameObject;
		// The spin button sits under IntroText and the collect button under WinText.
		selector.DailyBonusSpinButton = Btn("SpinWheelButton", bonus.IntroText, bonus, "StartSpin");
		bonus.WinText = Obj("WinText", bonus.gameObject);
		bonus.YouWonText = Label("YouWonText", bonus.WinText);
		selector.CollectDailyBonusButton = Btn("CollectBonusButton", bonus.WinText, bonus, "CollectBonus");

		menu.Menus = new[] { main, store.gameObject, help.gameObject, welcome.gameObject, bonus.gameObject };

		// The popups, in PopUpStates order.
		GameObject popups = menu.PopUpGroup = Obj("PopUps");
		PromoController promo = Promo("Promo", popups, menu);
		MoreGamesController moreGames = Banners<MoreGamesController>("MoreGames", popups, menu, "HidePopUps");
		SettingsController settings = Add<SettingsController>("Settings", popups, false);
		// Each toggle reports changes to its own SettingsController method by name.
		settings.SFXToggle = Add<Toggle>("SoundToggle", settings.gameObject);
		settings.SFXToggle.onValueChanged.AddPersistentListener(settings, "SoundToggleClick");
		settings.MusicToggle = Add<Toggle>("MusicToggle", settings.gameObject);
		settings.MusicToggle.onValueChanged.AddPersistentListener(settings, "MusicToggleClick");
		Btn("SettingsCloseButton", settings.gameObject, menu, "HidePopUps");
		Fill(settings);
		PromoController outOfChipsPromo = Promo("OutOfChipsPromo", popups, menu);
		ThanksForPlayingController thanks = Banners<ThanksForPlayingController>("ThanksForPlaying", popups, menu, "ExitThanksForPlaying");
		GameObject confirmed = Obj("ConfirmedSale", popups, false);
		menu.SuccessText = Label("SuccessText", confirmed);
		selector.ConfirmedSaleOKButton = Btn("ConfirmedSaleOKButton", confirmed, menu, "HidePopUps");
		GameObject error = Obj("ErrorSale", popups, false);
		Label("ErrorText", error, "The purchase did not go through.");
		selector.SaleErrorOKButton = Btn("SaleErrorOKButton", error, menu, "HidePopUps");
		PromoController promoB = Promo("PromoB", popups, menu);
		PopupController notice = Add<PopupController>("PopUpNotice", popups, false);
		notice.PromoImage = Add<Image>("NoticeImage", notice.gameObject);
		notice.MenuSystem = menu;
		selector.PopupNoticeButton = Btn("NoticeCloseButton", notice.gameObject, notice, "PopupClose");
		CodeEntry code = Add<CodeEntry>("CodeEntry", popups, false);
		code.CodeField = Add<InputField>("CodeField", code.gameObject);
		selector.CodeOKButton = code.OKbutton = Btn("CodeOKButton", code.gameObject, code, "OKPressed");
		Btn("CodeCloseButton", code.gameObject, menu, "HidePopUps");
		Fill(code);
		GameObject prize = Obj("PrizeRedeem", popups, false);
		selector.PrizeOKButton = Btn("PrizeOKButton", prize, menu, "HidePopUps");
		GameObject tournament = Obj("TournamentDetails", popups, false);
		selector.TournamentDetailsOKButton = Btn("TournamentOKButton", tournament, menu, "HidePopUps");
		OutOfChipsPopupController outOfChips = Add<OutOfChipsPopupController>("OutOfChips", popups, false);
		outOfChips.mmenu = menu;
		selector.OutOfChipsBuyButton = Btn("OutOfChipsBuyButton", outOfChips.gameObject, outOfChips, "BuyClicked");
		Btn("OutOfChipsBackButton", outOfChips.gameObject, menu, "GoBack");
		Fill(outOfChips);
		PromoController promoMachine = Promo("PromoMachine", popups, menu);
		ThanksPromoController thanksPromo = Add<ThanksPromoController>("PromoThanks", popups, false);
		thanksPromo.PromoImage = Add<Image>("PromoThanksImage", thanksPromo.gameObject);
		selector.PromoThanksButton = thanksPromo.PromoButton = Btn("PromoThanksButton", thanksPromo.gameObject, thanksPromo, "OnPromoButtonClicked");
		thanksPromo.PromoButtonText = Label("PromoThanksButtonText", thanksPromo.PromoButton.gameObject);
		Btn("PromoThanksCloseButton", thanksPromo.gameObject, menu, "ExitThanksPromo");
		LanguageController language = Add<LanguageController>("Languages", popups, false);
		// Makes six buttons for the values 0 to 5, each passing its index to OnChangeLanguageBtn.
		// Enum.GetName gives null for 3, so that button is named "Language3" and the rest take the
		// language name, as in "LanguageGerman".
		language.buttonList = Enumerable.Range(0, 6).Select(i => Btn("Language" + (Enum.GetName(typeof(Language), i) ?? i.ToString()), language.gameObject, language, "OnChangeLanguageBtn", i)).ToArray();
		// Each language button gets an inactive check image child named after it.
		language.checkmarkList = language.buttonList.Select(b => Add<Image>(b.name + "Check", b.gameObject, false)).Select(i => { i.sprite = Art("check"); return i.gameObject; }).ToArray();
		language.buttonList[3].gameObject.SetActive(false); // no language has the value 3
		// The selector's language button is the first one, English.
		selector.LanguageSettingsButton = language.buttonList[0];
		Btn("LanguagesCloseButton", language.gameObject, menu, "HidePopUps");

		// The array has sixteen entries, and their positions must follow the popup order given
		// above.
		menu.Popups = new[]
		{
			promo.gameObject, moreGames.gameObject, settings.gameObject, outOfChipsPromo.gameObject, thanks.gameObject, confirmed, error,
			promoB.gameObject, notice.gameObject, code.gameObject, prize, tournament, outOfChips.gameObject, promoMachine.gameObject,
			thanksPromo.gameObject, language.gameObject,
		};
		selector.PromoButton = promo.PromoButton;
		selector.PromoBButton = promoB.PromoButton;
		selector.PromoMachineButton = promoMachine.PromoButton;
		selector.OutOfChipsPromoBuyButton = outOfChipsPromo.PromoButton;
		// The music toggle also gets a Button for the selector.
		selector.MusicSettingsButton = settings.MusicToggle.gameObject.AddComponent<Button>();
		// Takes the first banner's Button, which Banners added.
		selector.MoreGamesBannerButton = moreGames.banners[0].GetComponent<Button>();
		selector.ThanksBannerButton = thanks.banners[0].GetComponent<Button>();
		// Fill(menu) runs last, after every menu field above is assigned, so blanks go only to
		// fields still null.
		Fill(menu);
	}

	/// <summary>
	/// Uses one chip prefab with an Image, spawns 50 chips, and sets lerp speed 0.25 and die
	/// distance 0.3.
	/// </summary>
	static ChipFly ChipFlight(string name, GameObject parent)
	{
		ChipFly fly = Add<ChipFly>(name, parent);
		fly.ChipPrefabs = new[] { EngineLoop.MakePrefab(new GameObject("Chip")) };
		fly.ChipPrefabs[0].AddComponent<Image>();
		fly.NumChipsToSpawn = 50;
		fly.LerpSpeed = 0.25f;
		fly.DieDistance = 0.3f;
		// Sets the four anchor fields by reflection on fields with exactly these names; the End
		// anchors sit 10 units above the Start anchors, which stay at the origin.
		foreach (string end in new[] { "ChipsStart", "ChipsEnd", "BonusStart", "BonusEnd" })
		{
			var rect = (RectTransform)Obj(end, fly.gameObject).transform;
			rect.localPosition = end.EndsWith("End") ? new Vector3(0, 10, 0) : Vector3.zero;
			typeof(ChipFly).GetField(end).SetValue(fly, rect);
		}
		return fly;
	}

	static GameObject StoreItem(string name)
	{
		// Makes a 600 by 100 prefab whose BuyButton calls OnBuyClicked on its product controller.
		GameObject item = EngineLoop.MakePrefab(new GameObject(name));
		((RectTransform)item.transform).sizeDelta = new Vector2(600, 100);
		StoreProductController product = item.AddComponent<StoreProductController>();
		Btn("BuyButton", item, product, "OnBuyClicked");
		Fill(product);
		return item;
	}

	static T Banners<T>(string name, GameObject popups, MenuController menu, string close) where T : Component
	{
		T controller = Add<T>(name, popups, false);
		// Makes four inactive banner images; each gets a Button that passes its index, 0 to 3, to
		// OnBannerClick.
		Image[] images = Enumerable.Range(1, 4).Select(i => Add<Image>(name + "Banner" + i, controller.gameObject, false)).ToArray();
		for (int i = 0; i < images.Length; i++)
		{
			images[i].gameObject.AddComponent<Button>().onClick.AddPersistentListener(controller, "OnBannerClick", i);
		}
		// T must have public fields named banners and BannerObjects; otherwise GetField returns
		// null and SetValue throws.
		typeof(T).GetField("banners").SetValue(controller, images);
		typeof(T).GetField("BannerObjects").SetValue(controller, images.Select(i => i.gameObject).ToList());
		// The close button calls the menu method given by the caller, HidePopUps or
		// ExitThanksForPlaying here.
		Btn(name + "CloseButton", controller.gameObject, menu, close);
		return controller;
	}
}
