/*
 * Wraps a platform store object behind a singleton that survives scene loads, and tracks
 * initialization and one purchase at a time. Start creates the AppStore instance, and Initialize
 * asks it to report back through InitCallback; with IAPBYPASS it skips the store and calls
 * InitCallback directly. IsInitialized reads the resulting state. MakePurchase keeps the SKU and
 * the caller's callback in fields, and the store answers through PurchaseChipsCallback. That
 * method passes the result to the stored callback and to any OnChipsPurchase listeners, then sends
 * analytics. Prices come from the store, or from the BraneDexProducts table when the store returns
 * an empty string.
 */
using System.Collections.Generic;

using UnityEngine;

public class BraneDexIAPStore : MonoBehaviour {
    public CarrierStore myIAP;
    /// <summary>
    /// Set by the first Awake; later copies destroy their own GameObject, so Instance returns the
    /// object kept across scene loads.
    /// </summary>
    public static BraneDexIAPStore _instance;

    /// <summary>
    /// When true, Initialize calls InitCallback(true) directly without contacting the store.
    /// </summary>
    public bool IAPBYPASS = false;
    public static BraneDexIAPStore Instance
    {
        get
        {
            return _instance;
        }
    }

    #region IAP Tracking Fields
    public enum LoadingStates
    {
        Initializing,
        Initialized,
        Purchasing,
        Purchased
    }

    public class BraneDexProduct
    {
        public enum ProductType
        {
            StoreRegularItem,
            StoreSaleItem,
            StoreBestValueItem,
            StoreMostPopularItem,
            StoreBestValueSaleItem,
            StoreMostPopularSaleItem,
            PromoSale,
            OutOfChipsSale,
            PromoBSale,
            SelectMachineSale

        }
        public string name;
        public string description;
        public string sku;
        public string amount;
        public string price;
        public bool OnSale;
        public string PercentMore;
        public ProductType ItemType;
    }


    /// <summary>
    /// Keyed by SKU; GetProduct and the price fallback look products up here, so it must be
    /// assigned before either is called.
    /// </summary>
    public Dictionary<string, BraneDexProduct> BraneDexProducts;

    private LoadingStates LoadingState = LoadingStates.Initializing;
    public enum ResponseStates
    {
        success,
        error
    }

    private bool Initialized = false;
    /// <summary>
    /// SKU of the purchase in flight; PurchaseChipsCallback reports the result under this SKU,
    /// since the store's callback carries no SKU.
    /// </summary>
    private string SkuBeingPurchased;

    public delegate void OnPurchaseDelegate(string sku, bool success, string error);
    private OnPurchaseDelegate CurrentPurchaseCallback;
    public OnPurchaseDelegate OnChipsPurchase;
    #endregion

    // Use this for initialization
    void Awake()
    {
        if (_instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            //If I am the first instance, make me the Singleton

            _instance = this;
        }
        else
        {
            //If a Singleton already exists and you find
            //another reference in scene, destroy it!

            Destroy(this.gameObject);
        }
    }
    void Start()
    {        
        LoadingState = LoadingStates.Initializing;
        // The store is created here, so MakePurchase, GetProductPrice and a non-bypassed
        // Initialize need Start to have run first.
        myIAP = new AppStore();
        Debug.Log("AmazonIap branedex Start");
    }

    #region IAP
    /// <summary>
    /// Gate checked by MakePurchase: a new purchase is refused while this is false, and
    /// PurchaseChipsCallback sets it back to true.
    /// </summary>
    private bool PurchaseComplete = true;

    public void Initialize()
    {
        if (IAPBYPASS)
        {
            InitCallback(true);
        }
        else
        {
            Debug.Log("AmazonIap BraneDex initialize");
            myIAP.Initialize(InitCallback);
        }


    }

    public void InitCallback(bool success)
    {
       Initialized = true;
        LoadingState = LoadingStates.Initialized;
    }

    public bool IsInitialized()
    {
        // Initialized and both purchase states count as initialized; only the starting state
        // returns false.
        return (LoadingState != LoadingStates.Initializing);
    }



    public BraneDexProduct GetProduct(string sku)
    {
        
        BraneDexProduct ReturnProduct;
        // An unknown SKU leaves ReturnProduct null, so the caller gets null.
        BraneDexProducts.TryGetValue(sku, out ReturnProduct);
       
        return ReturnProduct;
    }


    /// <summary>
    /// Make an in-app purchase. 
    /// <para>Must be called after BraneDexIAPStore.Initialize() is called.</para>
    /// </summary>
    /// <param name="mySku">The sku of the item to purchase.</param>
    /// <param name="callback">Function to callback on purchase completion.</param>
    public void MakePurchase(string mySku, OnPurchaseDelegate callback)
    {
        if (PurchaseComplete == true)
        {
            SkuBeingPurchased = mySku;
            CurrentPurchaseCallback = callback;
            // The store answers through PurchaseChipsCallback, which reads the SKU and callback
            // stored just above, so those fields are set before this call.
            myIAP.MakePurchase(mySku, this.PurchaseChipsCallback);
            GoogleAnalyticsController.reportBuyChipsEvent(mySku);

        }
        else
        {
            // The caller gets the in-progress SKU rather than the one it asked for, with success
            // false.
            callback(SkuBeingPurchased, false, "Purchase Already In Progress");

        }
    }

    public string GetProductPrice(string sku)
    {
        string price = myIAP.GetProductPrice(sku);
        // An empty price from the store means it has none for this SKU, so the locally configured
        // price is used instead.
        if (price == "")
        {
            //see if branedex is over riding the info
            BraneDexProduct ReturnProduct;
            BraneDexProducts.TryGetValue(sku, out ReturnProduct);
            price = ReturnProduct.price;
        }
        return price;
    }

    /// <summary>
    /// Called once the IAP transaction is completed.
    /// </summary>
    /// <param name="success"> True if the transaction succeeded.</param>
    /// <param name="error"> Error message, empty is successful.</param>
    public void PurchaseChipsCallback(bool success, string error)
    {
        PurchaseComplete = true;
        // The per-purchase callback runs before the shared OnChipsPurchase listeners.
        CurrentPurchaseCallback(SkuBeingPurchased, success,error);
        if(OnChipsPurchase!=null)
        {
            OnChipsPurchase(SkuBeingPurchased, success, error);
        }
        if (success)
        {

            GoogleAnalyticsController.reportBuyChipsSuccessEvent(SkuBeingPurchased);
            // The price is looked up again for the transaction report, with the same
            // store-then-table fallback.
            GoogleAnalyticsController.reportTransaction("Store", SkuBeingPurchased, GetProductPrice(SkuBeingPurchased));
            // Only the first successful purchase sets and saves the flag and sends the
            // first-purchase event.
            if(!GlobalVars.Instance.FirstPurchaseMade)
            {
                GlobalVars.Instance.FirstPurchaseMade = true;
                GlobalVars.Instance.SaveData();
                GoogleAnalyticsController.reportFirstPurchaseMadeEvent();
            }
                

        }
        else
            GoogleAnalyticsController.reportBuyChipsErrorEvent(SkuBeingPurchased);
    }
    #endregion
}
