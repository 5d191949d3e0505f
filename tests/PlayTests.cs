/*
 * Plays the machines through typed commands and checks chips, bets, wins, levels and popups, some
 * against values the test works out itself. Slot looks up the live SlotMachineController on each
 * read and is null while no machine screen is open. Spins presses Spin and waits 8 seconds each
 * time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The machine jobs, played through the example's scene as a player types them.</summary>
public class PlayTests
{
	static SlotMachineController Slot { get { return Object.FindObjectOfType<SlotMachineController>(); } }

	static void Spins(int count)
	{
		for (int i = 0; i < count; i++) Game.Do("click SpinButton", "wait 8");
	}

	[Fact]
	public void ALockedCardOnlyFailsUntilALevelGivesACreditThatUnlocksItForGood()
	{
		string save = Game.NewSaveFolder();
		Game.FirstLaunch(save);
		Game.Do("click MachineCard(Clone)#3");
		// The third card is locked, so clicking it opens no machine and plays sound 11 on the
		// second audio source.
		Assert.Null(Slot);
		Assert.Equal("sound 11", Object.FindObjectOfType<AudioManager>().GetComponents<AudioSource>()[1].lastOneShot.name);

		Game.Do("click MachineCard(Clone)");
		Spins(3);
		Game.Do("click UnlockMachineButton", "wait 1");
		Assert.NotNull(Game.Find("MainMenu"));
		Assert.Equal("Unlock credits: 1\nPick a locked machine to open it", Game.Text("MachinesToUnlock"));
		// Clicking a locked card with a credit spends the credit: the lock image turns off and the
		// credits line goes.
		Game.Do("click MachineCard(Clone)#3");
		Assert.False(Game.Find("MachineCard(Clone)#3").GetComponent<MachinePrefabController>().LockImage.enabled);
		Assert.Null(Game.Find("MachinesToUnlock"));

		Game.Start(save);
		Assert.Equal(new[] { 0, 1, 2 }, Game.Player.UnlockedMachines);
		Game.Do("click MachineCard(Clone)#3");
		Assert.Equal(GameType.PokerHand, Slot.MachinesObject.MachinesData[Game.Player.SelectedMachine].gameType);
	}

	[Fact]
	public void BetAndLinesWalkTheirLaddersMaxBetSpinsAndTooFewChipsOpenOutOfChips()
	{
		Game.Start(Game.Saved(500));
		Game.Do("click MachineCard(Clone)");
		Assert.Equal(("50", "9", "450"), (Game.Text("Bet"), Game.Text("Lines"), Game.Text("TotalBet")));
		Game.Do("click BetUpButton");
		// Bet up from 50 wraps to 10, the bottom of the ladder; two steps down from 10 wrap to 50
		// and then to 40.
		Assert.Equal("10", Game.Text("Bet"));
		Game.Do("click BetDownButton", "click BetDownButton");
		Assert.Equal("40", Game.Text("Bet"));
		Game.Do("click LinesUpButton");
		// Lines wrap too: up from 9 gives 1 line, 40 × 1 = 40, and down from 1 gives 9, 40 × 9 =
		// 360.
		Assert.Equal(("1", "40"), (Game.Text("Lines"), Game.Text("TotalBet")));
		Game.Do("click LinesDownButton");
		Assert.Equal(("9", "360"), (Game.Text("Lines"), Game.Text("TotalBet")));
		Game.Do("click MaxBetButton");
		Assert.Equal(("50", "450", 50ul), (Game.Text("Bet"), Game.Text("TotalBet"), Game.Player.Chips));

		Game.Do("wait 8", "click SpinButton");
		// 50 chips can't pay the 450 total, so this Spin opens out-of-chips.
		Assert.NotNull(Game.Find("OutOfChipsBuyButton"));
		Assert.Equal(50ul + Game.Player.LastWin, Game.Player.Chips);
	}

	[Fact]
	public void ThePokerMachineScoresEachLineAsAHandAndPaysItsResultTimesTheBet()
	{
		Game.Start(Game.Saved(25000, "0,1,2,"));
		Game.Do("click MachineCard(Clone)#3", "click SpinButton", "wait 8");
		ulong paid = 0;
		// Each row gives, for reels 0 to 4, the row index that pay line takes on that wheel; row
		// 3, for example, goes 2, 1, 0, 1, 2.
		int[,] lines = { { 1, 1, 1, 1, 1 }, { 2, 2, 2, 2, 2 }, { 0, 0, 0, 0, 0 }, { 2, 1, 0, 1, 2 }, { 0, 1, 2, 1, 0 }, { 2, 2, 1, 0, 0 }, { 0, 0, 1, 2, 2 }, { 1, 2, 1, 0, 1 }, { 1, 0, 1, 2, 1 } };
		SlotMachineData.SymbolInfo[] cards = Slot.MachinesObject.MachinesData[2].Symbols;
		for (int line = 0; line < 9; line++)
		{
			var hand = new Hand();
			// Builds the line's five cards from the symbol each wheel shows at the line's row,
			// numbered by reel, and sorts them before scoring.
			hand.cards = Enumerable.Range(0, 5).Select(r => cards[Slot.SlotWheels[r].GetSymbol(lines[line, r])]).Select((c, i) => new Card(i, c.value, c.suit)).ToList();
			hand.SortCardsByDescendingValue();
			// The hand result's numeric value is the multiplier on the bet of 50 per line; 9 lines
			// × 50 is the 450 charged.
			paid += (ulong)hand.CheckResult().handResult * 50;
		}
		Assert.Equal(paid, Game.Player.LastWin);
		Assert.Equal(25000ul - 450 + paid, Game.Player.Chips);
	}

	[Fact]
	public void ThreeScattersStartFreeSpinsThatRunByThemselvesThenTheResultsShowTheirTotal()
	{
		Game.FirstLaunch();
		Random.InitState(41);
		Game.Do("click MachineCard(Clone)", "click SpinButton", "wait 7.5");
		Assert.Equal(5, Slot.GetFreeSpinsLeft());
		Assert.Contains("5 FREE SPINS!", Game.Do("screen"));
		Game.Do("wait 3");
		(int left, ulong chips) = (Slot.GetFreeSpinsLeft(), Game.Player.Chips);
		// Pressing Spin during free spins must neither use one up nor charge chips.
		Game.Do("click SpinButton");
		Assert.Equal("Free Spins\n" + left, Game.Text("FreeSpinsText"));
		Assert.Equal(left, Slot.GetFreeSpinsLeft());
		Assert.True(Game.Player.Chips >= chips);
		Game.Do("wait 60");
		Assert.Equal(5ul, Game.Player.FreeSpins);
		Assert.StartsWith("You have won ", Game.Text("FreeSpinsInfo"));
		Game.Do("click FreeSpinResultsCloseButton", "wait 3");
		Assert.Null(Game.Find("FreeSpinResults"));
		Assert.Equal(SlotMachineController.SlotMachineState.AnimateEachLine, Slot.GetMachineState());
	}

	[Fact]
	public void HoldingSpinTurnsOnAutoSpinUntilAPressReleasesItOrTheChipsRunOut()
	{
		Game.Start(Game.Saved(100000, level: 3));
		Game.Do("click MachineCard(Clone)", "hold SpinButton 1.2", "wait 20");
		Assert.True(Slot.AutoSpin);
		Assert.True(Game.Player.Spins > 2);
		Assert.Equal("STOP", Game.Text("SpinText"));
		// A press stops auto-spin; after 10 seconds for the spin under way to end, the spin count
		// must not move.
		Game.Do("click SpinButton", "wait 10");
		ulong spins = Game.Player.Spins;
		Game.Do("wait 20");
		Assert.Equal(spins, Game.Player.Spins);
		Assert.False(Slot.AutoSpin);

		Game.Start(Game.Saved(3000, level: 3));
		// With 3000 chips, auto-spin must stop by itself once a spin can't be paid, and
		// out-of-chips must open.
		Game.Do("click MachineCard(Clone)", "hold SpinButton 1.2", "wait 60");
		Assert.False(Slot.AutoSpin);
		Assert.NotNull(Game.Find("OutOfChipsBuyButton"));
	}

	[Fact]
	public void ALevelUpShowsItsRewardsAndClosingItCreditsTheChipsSavesAndRaisesTheMaxBet()
	{
		string save = Game.NewSaveFolder();
		Game.FirstLaunch(save);
		Game.Do("click MachineCard(Clone)");
		Spins(3);
		Assert.Equal("2", Game.Text("VIPLevelNumber"));
		Assert.Equal("New max bet\n100", Game.Text("RewardMaxBetText"));
		Assert.Equal("2,000\nBonus coins!", Game.Text("RewardChipsText"));
		ulong chips = Game.Player.Chips;
		Game.Do("click LevelUpCloseButton");
		// The 2000-chip bonus is credited only on closing, and the bet then shows the new maximum
		// of 100.
		Assert.Equal(chips + 2000, Game.Player.Chips);
		Assert.Equal("100", Game.Text("Bet"));
		Assert.Equal(5000ul, Game.Player.ExperienceTarget);
		Assert.Empty(EngineLoop.Errors);
		Game.Start(save);
		Assert.Equal((2, chips + 2000), (Game.Player.Level, Game.Player.Chips));
	}

	[Fact]
	public void OutOfChipsBuysBetTimesNineTimesThirtyOrLeadsBackToThanksForPlayingAndWithTheServerShowsItsPromo()
	{
		Game.Start(Game.Saved(100));
		Game.Do("click MachineCard(Clone)", "click SpinButton");
		// 100 chips can't cover the 450 total; the offer is bet × 9 × 30 = 50 × 9 × 30 = 13500.
		Assert.Equal("You are out of chips!\nTake 13500 free chips and keep playing.", Game.Text("DescriptionText"));
		Game.Do("click OutOfChipsBuyButton");
		Assert.Equal(100ul + 50 * 9 * 30, Game.Player.Chips);
		Assert.Null(Game.Find("OutOfChips"));

		Game.Start(Game.Saved(100));
		Game.Do("click MachineCard(Clone)", "click SpinButton", "click OutOfChipsBackButton");
		Assert.NotNull(Game.Find("ThanksForPlaying"));
		Game.Do("click ThanksForPlayingCloseButton");
		// Nothing answers at the loopback server, so the game records a server error and skips the
		// promo after the thanks popup.
		Assert.True(GlobalVars.Instance.ServerError);
		Assert.Null(Game.Find("PromoThanks"));
		Assert.Null(Game.Find("ThanksForPlaying"));
		Assert.NotNull(Game.Find("SpinButton"));

		// The using block covers only Game.Start, so the file server is up while the launch runs.
		using (new FileServer()) Game.Start(Game.Saved(100), ServerTests.Server);
		Game.Do("click MachineCard(Clone)", "click SpinButton");
		Assert.Equal("Buy Now!", Game.Text("OutOfChipsPromoButtonText"));
		Game.Do("click OutOfChipsPromoCloseButton");
		Assert.NotNull(Game.Find("ThanksForPlaying"));
		Game.Do("click ThanksForPlayingCloseButton");
		Assert.Equal("Play Now!", Game.Text("PromoThanksButtonText"));
		Game.Do("click PromoThanksCloseButton");
		Assert.NotNull(Game.Find("HomeButton"));
	}

	[Fact]
	public void TheSimulatorRunsInBatchesAndRunsTillDoneFromTypedInputs()
	{
		Game.Start(seed: 41);
		Game.Do("click CollectButton", "wait 3", "click MachineCard(Clone)", "click SimulatorButton", "click RunButton", "wait 0.5");
		Assert.Null(Game.Find("RunButton"));
		Game.Do("wait 60");
		Assert.Equal("1000000", Game.Text("TotalSpinsText"));
		Assert.InRange(float.Parse(Game.Text("RTPText"), System.Globalization.CultureInfo.InvariantCulture), 80f, 110f);

		// That run stopped with free spins still due; the next run owes none of them.
		var simulator = Object.FindObjectOfType<SimulatorController>();
		// One spin per frame lets the free spin total be read before any batch could add to it.
		simulator.SpinsPerFrame = 1;
		Game.Do("type StartingCoinsInput 5000", "type SpinsDayInput 10", "type CoinsDayInput 100", "click RunTillDoneButton");
		Assert.Equal("0", Game.Text("TotalFreeSpinsText"));
		simulator.SpinsPerFrame = 1000;
		Game.Do("wait 5");
		Assert.True(ulong.Parse(Game.Text("CoinsLeftText")) < ulong.Parse(Game.Text("BetPerSpinText")));
		Assert.NotNull(Game.Find("RunButton"));

		Game.Do("type CoinsDayInput lots", "click RunTillDoneButton");
		// Text that isn't a number makes the run throw a FormatException, which the engine loop
		// records.
		Assert.IsType<System.FormatException>(EngineLoop.Errors.Last());
	}
}
