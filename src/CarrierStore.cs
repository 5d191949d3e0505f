/*
 * Base store with virtual methods: initialization and purchases report success through their
 * callback at once, and the price is an empty string, unless a subclass overrides them.
 */
using UnityEngine;


public class CarrierStore {

	public delegate void InternalInitCallback( bool success );
	private InternalInitCallback InitCallback;

	public delegate void InternalPurchaseCallback( bool success, string error );
	private static InternalPurchaseCallback InternalCallback;

	public virtual void Initialize( InternalInitCallback callback ) {

		InitCallback = callback;
		InitCallback( true );
	}

	public virtual void MakePurchase( string sku, InternalPurchaseCallback callback ) {
		InternalCallback = callback;
		InternalCallback( true, "all good" );
	}

	public virtual string GetProductPrice( string sku ) {
		return "";
	}

}
