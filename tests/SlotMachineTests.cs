/*
 * One seeded spin at a bet of 50 on nine lines. LinesPay recomputes the win from the stopped
 * reels, and the test checks it against LastWin and the chip balance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SlotMachineTests
{
	/// <summary>
	/// Each row is one line, and entry r is the row read on reel r, so { 2, 1, 0, 1, 2 } dips to
	/// row 0 on the middle reel.
	/// </summary>
	static readonly int[,] PayLines = { { 1, 1, 1, 1, 1 }, { 2, 2, 2, 2, 2 }, { 0, 0, 0, 0, 0 }, { 2, 1, 0, 1, 2 }, { 0, 1, 2, 1, 0 }, { 2, 2, 1, 0, 0 }, { 0, 0, 1, 2, 2 }, { 1, 2, 1, 0, 1 }, { 1, 0, 1, 2, 1 } };

	/// <summary>What the nine lines pay on the reels as they stand: a run from the first reel, wilds standing in.</summary>
	static ulong LinesPay(SlotMachineData machine, WheelController[] reels, ulong bet)
	{
		ulong total = 0;
		for (int line = 0; line < 9; line++)
		{
			int[] s = Enumerable.Range(0, 5).Select(r => reels[r].GetSymbol(PayLines[line, r])).ToArray();
			bool Wild(int i) => machine.Symbols[s[i]].SymbolType == 20;
			// match is the first non-wild symbol, or s[0] if all five are wild.
			int match = s.FirstOrDefault(x => machine.Symbols[x].SymbolType != 20, s[0]);
			int run = 1;
			while (run < 5 && (s[run] == match || Wild(run) || (run == 1 && Wild(0)))) run++;
			// The run length minus one indexes Payouts, so a run of 3 pays Payouts[2] × bet.
			total += (ulong)machine.Symbols[match].Payouts[run - 1] * bet;
		}
		return total;
	}

	[Fact]
	public void ASpinChargesBetTimesLinesAndPaysWhatTheLinesShow()
	{
		Game.Start(seed: 7);
		Game.Do("click CollectButton", "wait 3", "click MachineCard(Clone)", "click SpinButton");
		// The bet is charged at the click, before the reels stop: 50 × 9 = 450.
		Assert.Equal(25000ul - 50 * 9, Game.Player.Chips);
		Game.Do("wait 5");
		var slot = Object.FindObjectOfType<SlotMachineController>();
		ulong paid = LinesPay(slot.MachinesObject.MachinesData[0], slot.SlotWheels, 50);
		Assert.Equal(paid, Game.Player.LastWin);
		Assert.Equal(25000ul - 450 + paid, Game.Player.Chips);
		// CoinsText shows the raw number, with no group separators.
		Assert.Equal(Game.Player.Chips.ToString(), Game.Text("CoinsText"));
		Assert.Empty(EngineLoop.Errors);
	}
}
