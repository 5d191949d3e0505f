/*
 * Tests that start the game against a loopback HTTP file server, or with none, and check what the
 * loaded data changes: chips, codes, the welcome, the daily bonus, promos, the notice and the
 * more-games banners. FileServer serves files under stubs/server on a background task until it is
 * disposed. Launch keeps the server up only while Game.Start runs, so only the loading can reach
 * it, and then returns the screen text. LaterLaunch launches twice on one save folder, so the
 * second run is not a first launch. The tests share state through Game, GlobalVars.Instance and
 * each save folder.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>Serves the repository's stubs/server as plain static files on loopback, as the README's one-line server does.</summary>
sealed class FileServer : IDisposable
{
	/// <summary>
	/// Dispose closes this listener, which makes the pending GetContext throw and so ends the
	/// serving loop.
	/// </summary>
	readonly HttpListener listener = new HttpListener();

	public FileServer()
	{
		// Climbs one parent directory at a time from the test output directory until it finds
		// stubs/server.
		string root = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(root, "stubs", "server"))) root = Path.GetDirectoryName(root);
		root = Path.Combine(root, "stubs", "server");
		// HttpListener prefixes must end with a slash, which Server does.
		listener.Prefixes.Add(ServerTests.Server);
		listener.Start();
		// Requests are handled one at a time on this task; a slow request holds up the next one.
		Task.Run(() =>
		{
			while (true)
			{
				HttpListenerContext c;
				// Any exception, including the one raised when Dispose closes the listener, stops
				// the loop.
				try { c = listener.GetContext(); } catch (Exception) { return; }
				// The URL path maps onto a file under root, so /images/notice.png is read from
				// root/images/notice.png.
				string file = Path.Combine(root, c.Request.Url.AbsolutePath.TrimStart('/'));
				if (File.Exists(file)) c.Response.OutputStream.Write(File.ReadAllBytes(file));
				else c.Response.StatusCode = 404;
				// Closing the response sends it to the client and ends the request.
				c.Response.Close();
			}
		});
	}

	public void Dispose() { listener.Close(); }
}

public class ServerTests
{
	public const string Server = "http://127.0.0.1:8642/";

	/// <summary>Starts the game with the setting pointing at loopback, the server stand-in running during the loading or not.</summary>
	static string Launch(string folder, bool server = true)
	{
		// A using block accepts null and then disposes nothing, so server: false launches with no
		// listener on the address.
		using (server ? new FileServer() : null) Game.Start(folder, Server);
		return Game.Do("screen");
	}

	static string LaterLaunch()
	{
		string folder = Game.NewSaveFolder();
		Launch(folder);
		return Launch(folder);
	}

	[Fact]
	public void StartUpTakesTheServersDataAndWithoutItTheBuiltInDataWithTheOnlineButtonsHidden()
	{
		string folder = Game.NewSaveFolder();
		// A first launch with the server: the server's data supplies 50,000 chips and the promos.
		Launch(folder);
		Assert.False(GlobalVars.Instance.ServerError);
		Assert.Equal(50000ul, Game.Player.Chips);
		Assert.Equal(750000, GlobalVars.Instance.Promo.PromoAmount);
		Assert.Equal("Level Up Deal!", GlobalVars.Instance.PromoB.PromoButtonText);
		// Between the collect and the luckyday code, chips go from 50,000 to 70,000.
		Game.Do("click CollectButton", "wait 3", "click CodeButton", "type CodeField luckyday", "click CodeOKButton");
		Assert.Equal(70000ul, Game.Player.Chips);
		Assert.Contains("MoreGamesButton", Game.Do("click CodeCloseButton", "screen"));

		// Without the server, ServerError is set and the built-in data applies: 25,000 chips,
		// promo off and no luckyday code.
		Launch(Game.NewSaveFolder(), server: false);
		Assert.True(GlobalVars.Instance.ServerError);
		Assert.Equal(25000ul, Game.Player.Chips);
		Assert.Equal(0, GlobalVars.Instance.Promo.PromoOn);
		Assert.DoesNotContain(GlobalVars.Instance.CodeList, c => c.code == "luckyday");
		string screen = Game.Do("click CollectButton", "wait 3", "screen");
		Assert.Contains("StoreButton", screen);
		Assert.DoesNotContain("MoreGamesButton", screen);
		Assert.Empty(EngineLoop.Errors);

		// The built-in admin data names version 777065: a game data file cached under it is read.
		string cached = Game.NewSaveFolder();
		Directory.CreateDirectory(cached);
		// This copies the data file cached by the first launch so that it is read under the
		// built-in version's name; 50,000 chips shows that it was used.
		File.Copy(Path.Combine(folder, "777100.txt"), Path.Combine(cached, "777065.txt"));
		Launch(cached, server: false);
		Assert.Equal(50000ul, Game.Player.Chips);
	}

	[Fact]
	public void TheWelcomeShowsOnTheFirstLaunchOnlyAndCollectFliesTheChipsToTheMainMenu()
	{
		string folder = Game.NewSaveFolder();
		Assert.Contains("ChipsText: 50,000 Free chips on us!", Launch(folder));
		Game.Do("click CollectButton");
		// The chip exists right after the click, before the wait lets it land.
		Assert.NotNull(Game.Find("Chip(Clone)"));
		Assert.Contains("MachineCard(Clone)", Game.Do("wait 3", "screen"));
		// A second launch on the same folder skips the welcome.
		Assert.DoesNotContain("CollectButton", Launch(folder));
	}

	static void BonusTimeMinutesAgo(int minutes)
	{
		// Stores a tick count minutes earlier as a string; 2 minutes is 2 × 600,000,000 =
		// 1,200,000,000 ticks.
		SaveManager.SetString("DailyBonusTime", (DateTime.Now.Ticks - minutes * TimeSpan.TicksPerMinute).ToString());
		SaveManager.Save();
	}

	[Fact]
	public void TheDailyBonusOpensOnceItsMinutesHavePassedAndCollectingItStartsThemAgain()
	{
		string folder = Game.NewSaveFolder();
		Launch(folder);
		// Right after the first launch the bonus time has not yet passed.
		Assert.DoesNotContain("SpinWheelButton", Launch(folder));
		BonusTimeMinutesAgo(2);
		Assert.Contains("SpinWheelButton", Launch(folder));
		ulong chips = Game.Player.Chips;
		Game.Do("click SpinWheelButton", "wait 6");
		// The text is read before the collect.
		string won = Game.Text("YouWonText");
		Assert.Contains("MachineCard(Clone)", Game.Do("click CollectBonusButton", "wait 40", "screen"));
		// The shown win must equal the actual chip gain, formatted with group separators.
		Assert.Equal("You won " + (Game.Player.Chips - chips).ToString("N0") + " chips!", won);
		chips = Game.Player.Chips;
		// Collecting restarted the wait, so the next launch neither shows the wheel nor pays
		// again.
		Assert.DoesNotContain("SpinWheelButton", Launch(folder));
		Assert.Equal(chips, Game.Player.Chips);
	}

	[Fact]
	public void TheLaunchPromoOpensAtALaterLaunchNotOverTheWelcomeWithItsSavedImage()
	{
		string folder = Game.NewSaveFolder();
		Assert.DoesNotContain("PromoButton", Launch(folder));
		string screen = Launch(folder);
		Assert.Contains("PromoButtonText: Buy Now!", screen);
		// The promo image is loaded from the copy saved in the save folder, not from the server.
		Assert.Contains("PromoImage: [file:///" + folder + "/PromoA.png]", screen);
		Assert.True(GlobalVars.Instance.PromoActive);
	}

	[Fact]
	public void TheNoticeOpensOverTheMainMenuWithItsImageAndItsCloseButtonClosesIt()
	{
		string screen = LaterLaunch();
		Assert.Contains("NoticeImage: [" + Server + "images/notice.png]", screen);
		Assert.Contains("MachineCard(Clone)", screen);
		Assert.DoesNotContain("NoticeCloseButton", Game.Do("click NoticeCloseButton", "screen"));
	}

	[Fact]
	public void TheLevelUpPromoOpensEveryOtherAdLevelUpsWhenTheLevelUpClosesAndClosingItGoesOnWithPlay()
	{
		Launch(Game.NewSaveFolder());
		// Set to 2 so that the promo shows on the second level-up but not on the first.
		GlobalVars.Instance.PromoB.EveryOtherAd = 2;
		Game.Do("click CollectButton", "wait 3", "click MachineCard(Clone)");
		for (int levelUp = 1; levelUp <= 2; levelUp++)
		{
			while (!Game.Do("screen").Contains("LevelUpCloseButton")) Game.Do("click SpinButton", "wait 5");
			string screen = Game.Do("click LevelUpCloseButton", "screen");
			// The promo appears only when the second level-up is closed.
			Assert.Equal(levelUp == 2, screen.Contains("PromoBButtonText: Level Up Deal!"));
		}
		// IsLevelUp stays set while the promo is open and clears only when it is closed.
		Assert.True(GlobalVars.Instance.IsLevelUp);
		Assert.Contains("BetUpButton", Game.Do("click PromoBCloseButton", "screen"));
		Assert.False(GlobalVars.Instance.IsLevelUp);
		Assert.Empty(EngineLoop.Errors);
	}

	[Fact]
	public void MoreGamesShowsTheServersBannersCachedInTheSaveFolderAndABannerClickOpensItsAddress()
	{
		string folder = Game.NewSaveFolder();
		Launch(folder);
		string screen = Game.Do("click CollectButton", "wait 3", "click MoreGamesButton", "screen");
		for (int i = 1; i <= 4; i++) Assert.Contains("MoreGamesBanner" + i + ": [" + Server + "images/banner" + i + ".png]", screen);
		// OpenURL is observed through its console line, so the console is captured and then
		// restored even if the click throws.
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { Game.Do("click MoreGamesBanner2"); }
		finally { Console.SetOut(console); }
		Assert.Contains("[OpenURL] " + Server + "games/game2.html", output.ToString());

		Launch(folder, server: false);
		// Offline, each banner image still encodes to a non-empty PNG, which comes from the copies
		// cached in the save folder.
		Assert.All(GlobalVars.Instance.Banners, b => Assert.NotEmpty(b.BannerImage.EncodeToPNG()));
	}
}
