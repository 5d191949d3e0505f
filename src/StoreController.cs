/*
 * Builds the in-app store list. On Start it collects the store-type products from BraneDexIAPStore
 * and instantiates a regular or sale prefab for each one. Each prefab is filled through
 * StoreProductController and stacked in the scroll content. TotalProducts is counted before any
 * prefab is added, so the content height and the last-item check are already final at the first
 * item. On Fire TV the items' buttons are also chained for remote navigation, and the last item is
 * handed to ButtonSelectorController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreController : MonoBehaviour {
	
    //INSPECTOR
    public MenuController MenuSystem;
    
    public GameObject StorePrefab;
	public GameObject StoreSalePrefab;
	public GameObject ScrollViewContent;
	
    public float Padding = 40;

	private List<GameObject> StoreProducts;
	


	//navigation
	public Button BackButton;

	public Button SettingsButton;




	private List<BraneDexIAPStore.BraneDexProduct> products;
	private int TotalProducts ;
	private float PrefabSize;

    /// <summary>
    /// Last prefab linked by SetStoreNavigation; after the loop it is the top item, which becomes
    /// the store's selected button.
    /// </summary>
    GameObject previous=null;
	
	void OnEnable() {
		 // On first activation this runs before Start, so AddProducts selects again once the items
		 // exist.
		 ButtonSelectorController.Instance.SelectStoreItemButton();
	}

	private void Start()
    {
		AddProducts();
	}

	private void AddProducts() {
		// A rebuild destroys every earlier item first so the list isn't doubled.
		if(StoreProducts==null) {
			StoreProducts = new List<GameObject>();
		}
		else {
			for(int i=0;i<StoreProducts.Count;i++) {
					Destroy(StoreProducts[i]);
			}
			StoreProducts.Clear();
		}

		products = new List<BraneDexIAPStore.BraneDexProduct>();
			
			GetStoreProducts();
			for(int i=0;i<products.Count;i++) {
				// Each product's amount is passed as both the strike and the real coin count, with
				// icon 1; a non-numeric amount makes int.Parse throw.
				AddPrefabToStore(i,
                    products[i].sku, 
                    products[i].ItemType,
                    products[i].name,
                    1,
                    int.Parse(products[i].amount),
                    int.Parse(products[i].amount), 
                    products[i].PercentMore,
                    BraneDexIAPStore.Instance.GetProductPrice(products[i].sku));
			}
		 ButtonSelectorController.Instance.SelectStoreItemButton();

	}

	/// <summary>
	/// Walks the product table by index through AmazonSkus, so AmazonSkus needs at least as many
	/// entries as BraneDexProducts.
	/// </summary>
	private void GetStoreProducts() {
		for(int i = 0; i < BraneDexIAPStore.Instance.BraneDexProducts.Count; i++)
        {
			BraneDexIAPStore.BraneDexProduct product;
			BraneDexIAPStore.Instance.BraneDexProducts.TryGetValue(GlobalVars.Instance.AmazonSkus[i],out product);
			// Only these six store item types are kept; any other product type is skipped.
			if(product.ItemType == BraneDexIAPStore.BraneDexProduct.ProductType.StoreRegularItem || product.ItemType == BraneDexIAPStore.BraneDexProduct.ProductType.StoreSaleItem || product.ItemType == BraneDexIAPStore.BraneDexProduct.ProductType.StoreBestValueItem || product.ItemType == BraneDexIAPStore.BraneDexProduct.ProductType.StoreBestValueSaleItem || product.ItemType == BraneDexIAPStore.BraneDexProduct.ProductType.StoreMostPopularItem || product.ItemType == BraneDexIAPStore.BraneDexProduct.ProductType.StoreMostPopularSaleItem)
            {
				products.Add(product);
				TotalProducts++;
			}
		}
	}
	
	private void AddPrefabToStore(int index,string mysku,BraneDexIAPStore.BraneDexProduct.ProductType type, string title,int iconID,int strikeCoins,int realCoins,string percentMore,string price)
    {
		GameObject prefab;
		
		//do special prefab here
		if(type == BraneDexIAPStore.BraneDexProduct.ProductType.StoreSaleItem || type == BraneDexIAPStore.BraneDexProduct.ProductType.StoreBestValueSaleItem || type == BraneDexIAPStore.BraneDexProduct.ProductType.StoreMostPopularSaleItem)
        {
			prefab = Instantiate(StoreSalePrefab);
        }
		else 
        {
            prefab = Instantiate(StorePrefab);
        }

        prefab.transform.SetParent(ScrollViewContent.transform, false);

		prefab.GetComponent<StoreProductController>().SetPrefabData(mysku,type,title,iconID,strikeCoins,realCoins,percentMore,price);
		
		//set content size
		PrefabSize = prefab.GetComponent<RectTransform>().sizeDelta.y;
		// Content height and positions use the size of the prefab just made. With PrefabSize 200
		// and Padding 40, items sit at y 200, 440 and 680, and three products make the content 720
		// tall.
		ScrollViewContent.GetComponent<RectTransform>().sizeDelta = new Vector2(ScrollViewContent.GetComponent<RectTransform>().sizeDelta.x,TotalProducts*(PrefabSize+Padding));
		prefab.GetComponent<RectTransform>().localPosition = new Vector3(0,PrefabSize + (StoreProducts.Count*(PrefabSize+Padding)),0);
		prefab.GetComponent<StoreProductController>().ID = StoreProducts.Count;
		StoreProducts.Add(prefab);

		// navigatiion part
		if(GlobalVars.Instance.FIRETV) {
			SetStoreNavigation(index,prefab);
			// index runs from 0 to TotalProducts-1, so this fires once, after the last item is
			// linked.
			if(index == TotalProducts - 1) {
				ButtonSelectorController.Instance.SetStoreSelectButton(previous);
				ButtonSelectorController.Instance.SetHUDNavigation(MenuSystem.GetMenuState());
			}
		}
	}

	
	//BUTTONS
	public void OnExitClicked()
    {
		MenuSystem.GotoMainMenu();
	}
	

	public int CalculateAmount(int strikeCoins, int percent)
    {
		// Adds percent of strikeCoins and truncates. For example, 1000 and 25 give 1250, while 999
		// and 15 give 999 + 149.85, truncated to 1148.
		double percentDecimal = ((double)percent/100.0);

		return (int)(strikeCoins + strikeCoins * percentDecimal);
	}

	//functions
	private void SetStoreNavigation(int index,GameObject target) {

		Navigation temp;
		// The first item has nothing to link to yet; it only gets Left to BackButton and Right to
		// SettingsButton.
		if(index == 0) {
			previous = target;
			
			var tB = previous.GetComponentsInChildren<Button>();

			temp = tB[0].navigation;
			temp.selectOnLeft = BackButton;
			temp.selectOnRight = SettingsButton;
			tB[0].navigation = temp;

		}
		else {
			
			// Only the first Button in each prefab is linked. Up moves from the previous item to
			// the new one and Down moves back, matching the rising y positions. Every linked
			// button keeps Left and Right on BackButton and SettingsButton.
			var prevButton = previous.GetComponentsInChildren<Button>();
			var tarButton = target.GetComponentsInChildren<Button>();

			temp = prevButton[0].navigation;
			temp.selectOnUp = tarButton[0];
			temp.selectOnLeft = BackButton;
			temp.selectOnRight = SettingsButton;
			prevButton[0].navigation = temp;
			
			temp = tarButton[0].navigation;
			temp.selectOnDown = prevButton[0];
			temp.selectOnLeft = BackButton;
			temp.selectOnRight = SettingsButton;
			tarButton[0].navigation = temp;

			previous = target;

		}
	}
}
