/*
 * Checks that a default start opens the Main scene and that the main menu shows one card per
 * machine and 25,000 chips.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartsAtTheSplashAndReachesTheMainMenuWithOneCardPerMachine()
	{
		Game.Start();
		Assert.Equal("Main", EngineLoop.ActiveScene);
		string screen = Game.Do("click CollectButton", "wait 3", "screen");
		Assert.Equal(3, screen.Split('\n').Count(l => l.StartsWith("MachineTitle:")));
		Assert.Contains("MachineCard(Clone)#3", screen);
		Assert.Equal(25000ul, Game.Player.Chips);
		Assert.Empty(EngineLoop.Errors);
	}
}
