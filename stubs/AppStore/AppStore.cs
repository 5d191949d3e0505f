// Stands in for the platform's app store (billing, not rebuilt): it initializes, leaves prices to
// the game's own product table and answers every purchase unpaid, unless a test has set Pays.
public class AppStore : CarrierStore
{
	/// <summary>Set only by a test's own call; no setting or start makes the store pay.</summary>
	public static bool Pays;

	public override void MakePurchase(string sku, InternalPurchaseCallback callback)
	{
		if (Pays) base.MakePurchase(sku, callback);
		else callback(false, "The app store is not available.");
	}
}
