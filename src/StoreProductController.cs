/*
 * Fills one store entry's UI from product data, and on buy asks the store singleton to purchase
 * the stored SKU, crediting the stored coin amount to the player's chips on success. SetPrefabData
 * must run before OnBuyClicked, because the purchase path reads the sku and amount it saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreProductController : MonoBehaviour
{
    public int ID = -1;
    private string sku;
    private int amount;
    private string percent;
    public Image Icon;
    public Text RealCoins;
    public Image PercentTag;
    public Text PercentText;
    public Text PriceText;
    public Image SalesTag;
    public Text SalesTagTextTop;
    public Text SalesTagTextBottom;

    /// <summary>
    /// Saves sku, percent and amount for the buy flow, then writes the labels; the price gets a
    /// dollar prefix, so a price of 4.99 shows as $4.99.
    /// </summary>
    public void SetPrefabData(string mysku, BraneDexIAPStore.BraneDexProduct.ProductType type, string title, int iconID, int strikeCoins, int realCoins, string percentMore, string price)
    {
        sku = mysku;
        percent = percentMore;
        amount = realCoins;
        // N0 groups thousands with no decimals per the current culture, e.g. 25000 shows as 25,000
        // under en-US.
        RealCoins.text = amount.ToString("N0");
        PercentText.text = percentMore;
        PriceText.text = "$" + price;
        
        // Best-value and most-popular types both show the sales tag; only their sale variants also
        // switch on the percent tag.
        if ( type == BraneDexIAPStore.BraneDexProduct.ProductType.StoreBestValueItem )
        {
			SalesTag.gameObject.SetActive(true);
            SalesTagTextTop.text = "BEST";
            SalesTagTextBottom.text = "VALUE";
        }
        else if ( type == BraneDexIAPStore.BraneDexProduct.ProductType.StoreBestValueSaleItem )
        {
			SalesTag.gameObject.SetActive(true);
            SalesTagTextTop.text = "BEST";
            SalesTagTextBottom.text = "VALUE";
            PercentTag.gameObject.SetActive(true);
        }
        else if ( type == BraneDexIAPStore.BraneDexProduct.ProductType.StoreMostPopularItem )
        {
			SalesTag.gameObject.SetActive(true);
            SalesTagTextTop.text = "MOST";
            SalesTagTextBottom.text = "POPULAR";
        }
        else if ( type == BraneDexIAPStore.BraneDexProduct.ProductType.StoreMostPopularSaleItem )
        {
			SalesTag.gameObject.SetActive(true);
            SalesTagTextTop.text = "MOST";
            SalesTagTextBottom.text = "POPULAR";
            PercentTag.gameObject.SetActive(true);
        }
        else
        {
			// Normal Purchase, just display amount and price
            SalesTag.gameObject.SetActive(false);
        }            
    }

    public void OnBuyClicked()
    {
        BraneDexIAPStore.Instance.MakePurchase(sku, new BraneDexIAPStore.OnPurchaseDelegate(PurchaseCallback));
    }
    
    public void PurchaseCallback(string sku, bool success, string error)
    {
        if ( success )
        {
            // Credits the amount saved by SetPrefabData rather than anything from the callback's
            // sku, then saves so the new balance persists; a failed purchase leaves chips
            // unchanged.
            GlobalVars.Instance.Player.Chips += (ulong)amount;
            GlobalVars.Instance.SaveData();
        }
    }
} // Class StoreProductController
