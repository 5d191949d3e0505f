/*
 * Builds analytics records for screens, button presses, purchases, level-ups and per-session play
 * totals. Most records are tagged with the player's level, chip count, launch count or spin count,
 * read from GlobalVars at the moment of the call. The many public report methods are thin
 * wrappers: each picks a fixed category and passes strings from the small Info helpers to
 * reportEvent or reportScreen. One instance is kept across scenes. Its pause handler emits the
 * exit event and the session totals, then zeroes the session counters in GlobalVars.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsController : MonoBehaviour
{
	/// <summary>
	/// One analytics record: Category, Action and Label are free text and Value is an integer
	/// count.
	/// </summary>
	public class GoogleReport
	{
		public string Category;

		public string Action;

		public string Label;

		public int Value;
	}

	public bool GADEBUG;

	/// <summary>
	/// Tokens looked up by level number in reportLevelUpEvent's switch; levels 2 to 25 each have
	/// one, then only every fifth level up to 50.
	/// </summary>
	private static string loslevel02 = "YOUR_LEVEL02_EVENT_TOKEN";

	private static string loslevel03 = "YOUR_LEVEL03_EVENT_TOKEN";

	private static string loslevel04 = "YOUR_LEVEL04_EVENT_TOKEN";

	private static string loslevel05 = "YOUR_LEVEL05_EVENT_TOKEN";

	private static string loslevel06 = "YOUR_LEVEL06_EVENT_TOKEN";

	private static string loslevel07 = "YOUR_LEVEL07_EVENT_TOKEN";

	private static string loslevel08 = "YOUR_LEVEL08_EVENT_TOKEN";

	private static string loslevel09 = "YOUR_LEVEL09_EVENT_TOKEN";

	private static string loslevel10 = "YOUR_LEVEL10_EVENT_TOKEN";

	private static string loslevel11 = "YOUR_LEVEL11_EVENT_TOKEN";

	private static string loslevel12 = "YOUR_LEVEL12_EVENT_TOKEN";

	private static string loslevel13 = "YOUR_LEVEL13_EVENT_TOKEN";

	private static string loslevel14 = "YOUR_LEVEL14_EVENT_TOKEN";

	private static string loslevel15 = "YOUR_LEVEL15_EVENT_TOKEN";

	private static string loslevel16 = "YOUR_LEVEL16_EVENT_TOKEN";

	private static string loslevel17 = "YOUR_LEVEL17_EVENT_TOKEN";

	private static string loslevel18 = "YOUR_LEVEL18_EVENT_TOKEN";

	private static string loslevel19 = "YOUR_LEVEL19_EVENT_TOKEN";

	private static string loslevel20 = "YOUR_LEVEL20_EVENT_TOKEN";

	private static string loslevel21 = "YOUR_LEVEL21_EVENT_TOKEN";

	private static string loslevel22 = "YOUR_LEVEL22_EVENT_TOKEN";

	private static string loslevel23 = "YOUR_LEVEL23_EVENT_TOKEN";

	private static string loslevel24 = "YOUR_LEVEL24_EVENT_TOKEN";

	private static string loslevel25 = "YOUR_LEVEL25_EVENT_TOKEN";

	private static string loslevel30 = "YOUR_LEVEL30_EVENT_TOKEN";

	private static string loslevel35 = "YOUR_LEVEL35_EVENT_TOKEN";

	private static string loslevel40 = "YOUR_LEVEL40_EVENT_TOKEN";

	private static string loslevel45 = "YOUR_LEVEL45_EVENT_TOKEN";

	private static string loslevel50 = "YOUR_LEVEL50_EVENT_TOKEN";

	/// <summary>
	/// Static, so these queues belong to the type rather than to one controller and outlive the
	/// duplicate instances that Awake destroys.
	/// </summary>
	public static Queue<GoogleReport> GoogleReports = new Queue<GoogleReport>();

	public static Queue<GoogleReport> GoogleScreens = new Queue<GoogleReport>();

	public static Queue<GoogleReport> GoogleTransactions = new Queue<GoogleReport>();

	/// <summary>
	/// Private and never cleared by this class, so once set it holds for the rest of the run.
	/// </summary>
	private static bool created = false;

	private string GetGUIDOrDebug()
	{
		return GlobalVars.Instance.Player.UserGUID;
	}

	private void Awake()
	{
		// The first controller to wake survives scene loads; any later copy, such as one from
		// reloading its scene, destroys itself, so only one pause handler runs.
		if (!created)
		{
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			created = true;
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void OnApplicationPause(bool pause)
	{
		// Only the move into pause reports anything; resuming, with pause false, does nothing.
		if (pause)
		{
			reportExitEvent();
			// A session with no chips spent is reported only while HACKDONOTREPORT0NOGAMEPLAY is
			// clear, and this branch then sets it. For example, pausing twice without spinning
			// reports zeros once and then sends only the exit event, while pausing after spending
			// 500 chips takes the next branch and reports 500.
			if (GlobalVars.Instance.ChipsUsedPerSession == 0uL && !GlobalVars.Instance.HACKDONOTREPORT0NOGAMEPLAY)
			{
				// The three reports read the counters before they are zeroed below; moving the
				// resets above them would send zeros.
				reportChipsUsedPerSessionEvent();
				reportChipsWonPerSessionEvent();
				reportSpinsPerSessionEvent();
				GlobalVars.Instance.ChipsUsedPerSession = 0uL;
				GlobalVars.Instance.ChipsWonPerSession = 0uL;
				GlobalVars.Instance.SpinsPerSession = 0uL;
				GlobalVars.Instance.HACKDONOTREPORT0NOGAMEPLAY = true;
			}
			else if (GlobalVars.Instance.ChipsUsedPerSession > 0uL)
			{
				reportChipsUsedPerSessionEvent();
				reportChipsWonPerSessionEvent();
				reportSpinsPerSessionEvent();
				GlobalVars.Instance.ChipsUsedPerSession = 0uL;
				GlobalVars.Instance.ChipsWonPerSession = 0uL;
				GlobalVars.Instance.SpinsPerSession = 0uL;
				GlobalVars.Instance.HACKDONOTREPORT0NOGAMEPLAY = true;
			}
		}
	}

    /// <summary>
    /// Fills a record with the three strings and a Value fixed at 1, so each event counts as one
    /// occurrence whatever its text.
    /// </summary>
    public static void reportEvent(string one, string two, string three)
    {
		GoogleReport report = new GoogleReport();
		report.Category = one;
		report.Action = two;
		report.Label = three;
		report.Value = 1;
    }

    /// <summary>
    /// Screen records carry only a name in Category; Action and Label stay null and Value stays 0.
    /// </summary>
    public static void reportScreen(string one)
    {
		GoogleReport report = new GoogleReport();
		report.Category = one;
    }

    /// <summary>
    /// Builds the same shape as reportEvent: three strings and a Value of 1.
    /// </summary>
    public static void reportTransaction(string one, string two, string three)
    {
		GoogleReport report = new GoogleReport();
		report.Category = one;
		report.Action = two;
		report.Label = three;
		report.Value = 1;
    }

    /// <summary>
    /// The screen wrappers differ only in the fixed screen name each passes.
    /// </summary>
    public static void reportMainMenuScreen()
	{
		reportScreen("Home");
	}

	public static void reportWelcomeScreen()
	{
		reportScreen("Welcome");
	}

	public static void reportDailyBonusScreen()
	{
		reportScreen("DailyBonus");
	}

	public static void reportHelpScreen()
	{
		reportScreen("Help");
	}

	public static void reportPromoScreen()
	{
		reportScreen("Promo");
	}

	public static void reportPromoBScreen()
	{
		reportScreen("Promo Levelup");
	}

	public static void reportPromoMachineScreen()
	{
		reportScreen("Promo SelectMachine");
	}

	public static void reportPromoThanksScreen()
	{
		reportScreen("Promo Thanks");
	}

	public static void reportOutOfChipsScreen()
	{
		reportScreen("OutOfChips");
	}

	public static void reportSettingsScreen()
	{
		reportScreen("Settings");
	}

	public static void reportStoreScreen()
	{
		reportScreen("Store");
	}

	public static void reportGameplayScreen()
	{
		reportScreen("Gameplay");
	}

	public static void reportVersionScreen()
	{
		reportScreen("Version Check");
	}

	public static void reportNetworkErrorScreen()
	{
		reportScreen("Network Error");
	}

	public static void reportMoreGamesScreen()
	{
		reportScreen("More Games");
	}

	public static void reportThanksForPlayingScreen()
	{
		reportScreen("Thanks For Playing");
	}

	public static void reportTournamentEnterNameScreen()
	{
		reportScreen("Tournament Enter Name");
	}

	public static void reportTournamentListScreen()
	{
		reportScreen("Tournament List");
	}

	public static void reportTournamentDetailsScreen()
	{
		reportScreen("Tournament Details");
	}

	public static void reportTournamentLeaderboardsScreen()
	{
		reportScreen("Tournament Leaderboard");
	}

	public static void reportTournamentPrizeClaimScreen()
	{
		reportScreen("Tournament Prize Claim");
	}

	/// <summary>
	/// The Info helpers turn live GlobalVars values into labelled text, read at report time; for
	/// example, a player holding 1500 chips gives "Chips: 1500".
	/// </summary>
	public static string TotalChipsInfo()
	{
		return "Chips: " + GlobalVars.Instance.Player.Chips;
	}

	public static string TotalLaunchesInfo()
	{
		return "Total launches: " + GlobalVars.Instance.GameData.TotalLaunches;
	}

	public static string LevelInfo()
	{
		return "Level: " + GlobalVars.Instance.Player.Level;
	}

	public static string SpinsInfo()
	{
		return "Spins: " + GlobalVars.Instance.Player.Spins;
	}

	/// <summary>
	/// Action carries the configured starting chips and Label the player's current chip total.
	/// </summary>
	public static void reportWelcomeButtonEvent()
	{
		reportEvent("Welcome", "Starting Chips: " + GlobalVars.Instance.GameData.StartingChips, TotalChipsInfo());
	}

	/// <summary>
	/// This overload records the won amount as text under "DailyBonus"; the parameterless overload
	/// further down uses the separate category "Daily Bonus claimed".
	/// </summary>
	public static void reportDailyBonusButtonEvent(string amountWon)
	{
		reportEvent("DailyBonus", "Amount Won: " + amountWon, TotalLaunchesInfo());
	}

	public static void reportThemeSelectedEvent(int id)
	{
		reportEvent("Theme Selected", "Theme: " + id, LevelInfo());
	}

	public static void reportThemeUnlockedEvent(int id)
	{
		reportEvent("Theme Unlocked", "Theme: " + id, LevelInfo());
	}

	public static void reportMoreGamesButtonEvent()
	{
		reportEvent("More Games", TotalChipsInfo(), TotalLaunchesInfo());
	}

	public static void reportSettingsButtonEvent()
	{
		reportEvent("Settings", TotalChipsInfo(), TotalLaunchesInfo());
	}

	public static void reportStoreButtonEvent()
	{
		reportEvent("Store", TotalChipsInfo(), TotalLaunchesInfo());
	}

	public static void reportHelpButtonEvent()
	{
		reportEvent("Help", TotalChipsInfo(), TotalLaunchesInfo());
	}

	public static void reportHomeButtonEvent()
	{
		reportEvent("Home from Gameplay", TotalChipsInfo(), TotalLaunchesInfo());
	}

	public static void reportPromoCloseEvent()
	{
		reportEvent("Promo Close", TotalChipsInfo(), TotalLaunchesInfo());
	}

	public static void reportBannerThanksButtonEvent(string myBannerURL)
	{
		// The banner URL is appended to the category, so each distinct URL becomes its own
		// category.
		reportEvent("Banner Thanks " + myBannerURL, TotalChipsInfo(), TotalLaunchesInfo());
	}

	public static void reportBannerButtonEvent(int index, string url)
	{
		// The index goes into the category with a trailing space, so index 3 gives "More Games
		// Banner 3 ", while the URL goes in Action.
		reportEvent("More Games Banner " + index + " ", url, TotalLaunchesInfo());
	}

	public static void reportThanksBannerButtonEvent(int index, string url)
	{
		reportEvent("Thanks Banner " + index + " ", url, TotalLaunchesInfo());
	}

	public static void reportLaunchAppEvent()
	{
		// Both versions go into the category, so compiled 12 with data version 7 gives "Launch App
		// (12 - 7)" and each pair of versions is tallied apart.
		reportEvent("Launch App (" + GlobalVars.COMPILED_ADMIN_VERSION + " - " + GlobalVars.Instance.ServerGameDataVersion + ")", LevelInfo(), TotalChipsInfo());
	}

	public static void reportSpinEvent(ulong bet)
	{
		// Action combines level and stake, so level 7 with a bet of 100 gives "Level: 7 Bet: 100".
		reportEvent("Spin", LevelInfo() + " Bet: " + bet, TotalChipsInfo());
	}

	public static void reportOutOfChipsEvent()
	{
		reportEvent("Out Of Chips", LevelInfo(), TotalLaunchesInfo());
	}

	public static void reportLevelUpEvent()
	{
		// The generic Level Up event is sent first and for every level, before any per-level case
		// is tried.
		reportEvent("Level Up", LevelInfo(), TotalChipsInfo());
		// Levels 2 to 25, plus 30, 35, 40, 45 and 50, each have a case; any other level, such as 1
		// or 27, matches none.
		switch (GlobalVars.Instance.Player.Level)
		{
		case 2:
		{
			string levelToken = loslevel02;
			break;
		}
		case 3:
		{
			string levelToken = loslevel03;
			break;
		}
		case 4:
		{
			string levelToken = loslevel04;
			break;
		}
		case 5:
		{
			string levelToken = loslevel05;
			break;
		}
		case 6:
		{
			string levelToken = loslevel06;
			break;
		}
		case 7:
		{
			string levelToken = loslevel07;
			break;
		}
		case 8:
		{
			string levelToken = loslevel08;
			break;
		}
		case 9:
		{
			string levelToken = loslevel09;
			break;
		}
		case 10:
		{
			string levelToken = loslevel10;
			break;
		}
		case 11:
		{
			string levelToken = loslevel11;
			break;
		}
		case 12:
		{
			string levelToken = loslevel12;
			break;
		}
		case 13:
		{
			string levelToken = loslevel13;
			break;
		}
		case 14:
		{
			string levelToken = loslevel14;
			break;
		}
		case 15:
		{
			string levelToken = loslevel15;
			break;
		}
		case 16:
		{
			string levelToken = loslevel16;
			break;
		}
		case 17:
		{
			string levelToken = loslevel17;
			break;
		}
		case 18:
		{
			string levelToken = loslevel18;
			break;
		}
		case 19:
		{
			string levelToken = loslevel19;
			break;
		}
		case 20:
		{
			string levelToken = loslevel20;
			break;
		}
		case 21:
		{
			string levelToken = loslevel21;
			break;
		}
		case 22:
		{
			string levelToken = loslevel22;
			break;
		}
		case 23:
		{
			string levelToken = loslevel23;
			break;
		}
		case 24:
		{
			string levelToken = loslevel24;
			break;
		}
		case 25:
		{
			string levelToken = loslevel25;
			break;
		}
		case 30:
		{
			string levelToken = loslevel30;
			break;
		}
		case 35:
		{
			string levelToken = loslevel35;
			break;
		}
		case 40:
		{
			string levelToken = loslevel40;
			break;
		}
		case 45:
		{
			string levelToken = loslevel45;
			break;
		}
		case 50:
		{
			string levelToken = loslevel50;
			break;
		}
		}
	}

	public static void reportBuyChipsEvent(string coinsku)
	{
		reportEvent("Buy Chips Started " + coinsku, LevelInfo(), TotalChipsInfo());
	}

	public static void reportBuyChipsSuccessEvent(string coinsku)
	{
		reportEvent("Buy Chips Success " + coinsku, LevelInfo(), TotalChipsInfo());
	}

	public static void reportBuyChipsErrorEvent(string coinsku)
	{
		reportEvent("Buy Chips Error " + coinsku, LevelInfo(), TotalChipsInfo());
	}

	public static void reportBuyErrorEvent(string sku)
	{
		// Here the SKU comes before the fixed text, not after it as in the Buy Chips events.
		reportEvent(sku + " Purchase Failed", LevelInfo(), TotalChipsInfo());
	}

	public static void reportVersionButtonEvent()
	{
		// Action holds the build's compiled admin version, and Label holds the server's admin
		// version followed by " from Version Screen".
		reportEvent("Version Update", GlobalVars.COMPILED_ADMIN_VERSION.ToString(), GlobalVars.Instance.ServerAdminVersion + " from Version Screen");
	}

	public static void reportFirstPurchaseMadeEvent()
	{
		reportEvent("First Purchase", TotalLaunchesInfo(), SpinsInfo());
	}

	public static void reportChipsUsedPerSessionEvent()
	{
		// The session counters are ulongs turned to text; OnApplicationPause calls these three
		// together and zeroes the counters right after.
		reportEvent("Chips Used Per Session", GlobalVars.Instance.ChipsUsedPerSession.ToString(), TotalChipsInfo());
	}

	public static void reportChipsWonPerSessionEvent()
	{
		reportEvent("Chips Won Per Session", GlobalVars.Instance.ChipsWonPerSession.ToString(), TotalChipsInfo());
	}

	public static void reportSpinsPerSessionEvent()
	{
		// Pairs this session's spin count with the player's Spins value from SpinsInfo.
		reportEvent("Spins Per Session", GlobalVars.Instance.SpinsPerSession.ToString(), SpinsInfo());
	}

	public static void reportExitEvent()
	{
		reportEvent("Exit App", LevelInfo(), TotalChipsInfo());
	}

	public static void reportTournamentButtonEvent()
	{
		reportEvent("Tournament List", LevelInfo(), TotalChipsInfo());
	}

	public static void reportTournamentDetailsButtonEvent()
	{
		reportEvent("Tournament Details", LevelInfo(), TotalChipsInfo());
	}

	public static void reportTournamentLeaderboardsButtonEvent()
	{
		reportEvent("Tournament Leaderboard", LevelInfo(), TotalChipsInfo());
	}

	public static void reportTournamentPrizeClaimButtonEvent()
	{
		reportEvent("Tournament Prize Claim", LevelInfo(), TotalChipsInfo());
	}

	public static void reportTournamentPlayButtonEvent()
	{
		reportEvent("Tournament Play", LevelInfo(), TotalChipsInfo());
	}

	public static void reportDailyBonusButtonEvent()
	{
		reportEvent("Daily Bonus claimed", LevelInfo(), TotalChipsInfo());
	}

	public static void reportCodeSuccess(string code)
	{
		// The entered code becomes part of the category, so each code is counted separately.
		reportEvent("Code Entry claimed " + code, LevelInfo(), TotalChipsInfo());
	}

	public static void reportThanksPromoButtonEvent(string promoAction)
	{
		reportEvent("Thanks Promo Selected: " + promoAction, LevelInfo(), TotalChipsInfo());
	}
}
