/*
 * Checks rule code directly, without a scene: the save store across a reload, loading a machine's
 * pay table from CSV text, and scoring poker hands.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RulesTests
{
	static void Restart()
	{
		// Drops the loaded save data, so values read afterwards come from the save file, as in a
		// new process.
		typeof(SaveManager).GetField("data", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	[Fact]
	public void SaveManagerKeepsValuesAcrossARestartAndDeleteAllEmptiesIt()
	{
		// A fresh folder, so no earlier run's save is read.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "slots-rules-" + Guid.NewGuid());
		Restart();
		SaveManager.SetInt("Level", 7);
		SaveManager.SetString("chips1", "25000");
		SaveManager.Save();
		Restart();
		Assert.Equal(7, SaveManager.GetInt("Level", 0));
		Assert.Equal("25000", SaveManager.GetString("chips1", ""));

		SaveManager.DeleteAll();
		// DeleteAll empties the store at once, and after Save and a reload the keys stay gone.
		Assert.Equal(-1, SaveManager.GetInt("Level", -1));
		SaveManager.Save();
		Restart();
		Assert.Equal(0, SaveManager.GetInt("Level", 0));
		Assert.Equal("", SaveManager.GetString("chips1", ""));
	}

	[Fact]
	public void APlayTableEndingInANewlineFillsItsRowsAndLeavesTheSymbolsPastThem()
	{
		var machine = new SlotMachineData { gameType = GameType.SlotMachine, Symbols = new[] { new SlotMachineData.SymbolInfo(), new SlotMachineData.SymbolInfo() } };
		machine.CSVData = new TextAsset("Symbol,Odds,SymbolType,Pay1,Pay2,Pay3,Pay4,Pay5\nCherry,12,0,0,0,10,25,80\n");
		machine.LoadCSVData();
		// One data row and a trailing newline: symbol 0 gets Odds 12 and Pay5 80 in Payouts[4],
		// while symbol 1 keeps its own Odds of 20.
		Assert.Equal((12, 80, 20), (machine.Symbols[0].Odds, machine.Symbols[0].Payouts[4], machine.Symbols[1].Odds));
	}

	// Cards are rank then suit ("TS" is the ten of spades); marks show which dealt cards the result marks.
	[Theory]
	[InlineData("AS KS QS JS TS", HandResult.RoyalFlush, "11111")]
	[InlineData("TS AH QS JS KS", HandResult.Straight, "11111")]
	[InlineData("7H 9H 5H 8H 6H", HandResult.StraightFlush, "11111")]
	[InlineData("KS 5H KH KD KC", HandResult.FourOfAKind, "10111")]
	[InlineData("8S 8H 3D 3C 8D", HandResult.FullHouse, "11111")]
	[InlineData("2D 9D KD 4D 7D", HandResult.Flush, "11111")]
	[InlineData("6S 7H 8D 9C TS", HandResult.Straight, "11111")]
	[InlineData("4S AH 2D 5C 3H", HandResult.Straight, "11111")]
	[InlineData("QS 2H QD 9C QH", HandResult.ThreeOfAKind, "10101")]
	[InlineData("8S 5H 8D 5C 2H", HandResult.TwoPair, "11110")]
	[InlineData("JS 4H JD 9C 2H", HandResult.JaksOrBetter, "10100")]
	[InlineData("3S AH 9D AC 2H", HandResult.JaksOrBetter, "01010")]
	[InlineData("TS 4H 8D TC 2H", HandResult.None, "00000")]
	[InlineData("2S 5H 8D JC KH", HandResult.None, "00000")]
	public void CheckResultScoresEachHand(string dealt, HandResult expected, string marks)
	{
		Hand hand = new Hand();
		string[] cards = dealt.Split(' ');
		for (int i = 0; i < cards.Length; i++)
		{
			// A card's rank is its index in the rank string cast to Value, 2 giving 0 and A giving
			// 12; suits go S 0, H 1, D 2, C 3.
			hand.cards.Add(new Card(i, (Value)"23456789TJQKA".IndexOf(cards[i][0]), (Suit)"SHDC".IndexOf(cards[i][1])));
		}

		PokerHandResult result = hand.CheckResult();

		Assert.Equal(expected, result.handResult);
		// For QS 2H QD 9C QH, the three queens sit at 0, 2 and 4, giving 10101.
		Assert.Equal(marks, string.Concat(result.findIdxAry.Select(m => m == 1 ? "1" : "0")));
	}
}
