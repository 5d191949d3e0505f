/*
 * Checks store purchases. ClickPaid switches AppStore.Pays on around a single click, so a buy is
 * refused unpaid and credited only inside that window.
 */
using UnityEngine;
using Xunit;

public class StoreTests
{
	/// <summary>Clicks a buy button while the store stand-in pays, as only a test may make it.</summary>
	static void ClickPaid(string name)
	{
		try
		{
			AppStore.Pays = true;
			Game.Do("click " + name);
		}
		finally { AppStore.Pays = false; }
	}

	[Fact]
	public void TheStoreListsItsPacksAndABuyIsRefusedUnpaidAndCreditedWhenTheStorePays()
	{
		string save = Game.NewSaveFolder();
		Game.FirstLaunch(save);
		string screen = Game.Do("click StoreButton", "screen");
		Assert.Contains("RealCoins: 40,000\nPriceText: $1.99\nRealCoins: 100,000\nPriceText: $4.99\nSalesTagTextTop: MOST", screen);
		Assert.Contains("RealCoins: 1,000,000\nPriceText: $49.99\nSalesTagTextTop: BEST", screen);
		// An unpaid buy opens the error panel and leaves the chips unchanged.
		Assert.Contains("SaleErrorOKButton", Game.Do("click BuyButton", "screen"));
		Assert.Equal(25000ul, Game.Player.Chips);
		Assert.DoesNotContain("SaleErrorOKButton", Game.Do("click SaleErrorOKButton", "screen"));
		// The second buy button is the 100,000 pack: 25,000 + 100,000 = 125,000.
		ClickPaid("BuyButton#2");
		Assert.Equal(125000ul, Game.Player.Chips);
		Assert.Equal("You have purchased 100000 chips!", Game.Text("SuccessText"));
		Assert.Empty(EngineLoop.Errors);
		// Restarting on the same save folder shows that the purchase was saved.
		Game.Start(save);
		Assert.Equal(125000ul, Game.Player.Chips);
	}

	[Fact]
	public void TheLaunchPromosBuyCoinsShowsTheErrorUnpaidAndAddsThePromoAmountWhenTheStorePays()
	{
		Game.FirstLaunch();
		MenuController menu = Object.FindObjectOfType<MenuController>();
		menu.ShowPromoSale();
		Assert.Contains("SaleErrorOKButton", Game.Do("click PromoButton", "screen"));
		Assert.Equal(25000ul, Game.Player.Chips);
		// The promo is opened again before the paid click.
		menu.ShowPromoSale();
		ClickPaid("PromoButton");
		// 25,000 + 1,000,000 = 1,025,000.
		Assert.Equal(1025000ul, Game.Player.Chips);
		Assert.Equal("You have purchased 1000000 chips!", Game.Text("SuccessText"));
		Assert.Empty(EngineLoop.Errors);
	}
}
