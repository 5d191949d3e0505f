/*
 * Each time it is enabled, sets the promo button's size, position and text and the promo image
 * from one of four promo configurations in GlobalVars. A level-up promo takes priority over the
 * current promo type. For the other types, the chosen configuration is kept in tempPromo so that a
 * later click and the purchase callback use the same one. Clicks and closes are ignored while the
 * popup notice is showing. A successful purchase or free claim adds chips to the player and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromoController : MonoBehaviour
{
    public Button PromoButton;
    public Text PromoButtonText;
    public Image PromoImage;
    
    public MenuController MenuSystem;

    
    /// <summary>
    /// Set by OnEnable for the Launch, OutOfChips and SelectMachine promos, while the level-up path
    /// reads PromoB directly. If CurrentPromo matches none of these, it keeps its previous value.
    /// </summary>
    private GlobalVars.SlotsPromo tempPromo;
    void OnEnable()
    {
        // Level-up is checked first, so it wins over any CurrentPromo value.
        if (GlobalVars.Instance.IsLevelUp)
        {
            RectTransform promoTransform = this.PromoButton.GetComponent<RectTransform>();
            promoTransform.sizeDelta = new Vector2(GlobalVars.Instance.PromoB.PromoButtonWidth, GlobalVars.Instance.PromoB.PromoButtonHeight);
            promoTransform.anchoredPosition = new Vector2(GlobalVars.Instance.PromoB.PromoButtonX, GlobalVars.Instance.PromoB.PromoButtonY);

            PromoButtonText.text = GlobalVars.Instance.PromoB.PromoButtonText;
            // The sprite spans the whole texture with its pivot at the bottom-left corner. With no
            // texture, the image keeps its current sprite.
            if (GlobalVars.Instance.PromoB.PromoImage != null)
            {
                PromoImage.sprite = Sprite.Create(GlobalVars.Instance.PromoB.PromoImage, new Rect(0, 0, GlobalVars.Instance.PromoB.PromoImage.width, GlobalVars.Instance.PromoB.PromoImage.height), new Vector2(0f, 0f));
            }
        }
        else if(GlobalVars.Instance.CurrentPromo == GlobalVars.PromoType.Launch)
        {
            tempPromo = GlobalVars.Instance.Promo;
            RectTransform promoTransform = this.PromoButton.GetComponent<RectTransform>();
            promoTransform.sizeDelta = new Vector2(GlobalVars.Instance.Promo.PromoButtonWidth, GlobalVars.Instance.Promo.PromoButtonHeight);
            promoTransform.anchoredPosition = new Vector2(GlobalVars.Instance.Promo.PromoButtonX, GlobalVars.Instance.Promo.PromoButtonY);

            PromoButtonText.text = GlobalVars.Instance.Promo.PromoButtonText;
            if (GlobalVars.Instance.Promo.PromoImage != null)
            {
                PromoImage.sprite = Sprite.Create(GlobalVars.Instance.Promo.PromoImage, new Rect(0, 0, GlobalVars.Instance.Promo.PromoImage.width, GlobalVars.Instance.Promo.PromoImage.height), new Vector2(0f, 0f));
            }
        }
        else if (GlobalVars.Instance.CurrentPromo == GlobalVars.PromoType.OutOfChips)
        {
            tempPromo = GlobalVars.Instance.PromoOOC;
            RectTransform promoTransform = this.PromoButton.GetComponent<RectTransform>();
            promoTransform.sizeDelta = new Vector2(GlobalVars.Instance.PromoOOC.PromoButtonWidth, GlobalVars.Instance.PromoOOC.PromoButtonHeight);
            promoTransform.anchoredPosition = new Vector2(GlobalVars.Instance.PromoOOC.PromoButtonX, GlobalVars.Instance.PromoOOC.PromoButtonY);

            PromoButtonText.text = GlobalVars.Instance.PromoOOC.PromoButtonText;
            if (GlobalVars.Instance.PromoOOC.PromoImage != null)
            {
                PromoImage.sprite = Sprite.Create(GlobalVars.Instance.PromoOOC.PromoImage, new Rect(0, 0, GlobalVars.Instance.PromoOOC.PromoImage.width, GlobalVars.Instance.PromoOOC.PromoImage.height), new Vector2(0f, 0f));
            }
        }
        else if (GlobalVars.Instance.CurrentPromo == GlobalVars.PromoType.SelectMachine)
        {
            tempPromo = GlobalVars.Instance.PromoMachine;
            RectTransform promoTransform = this.PromoButton.GetComponent<RectTransform>();
            promoTransform.sizeDelta = new Vector2(GlobalVars.Instance.PromoMachine.PromoButtonWidth, GlobalVars.Instance.PromoMachine.PromoButtonHeight);
            promoTransform.anchoredPosition = new Vector2(GlobalVars.Instance.PromoMachine.PromoButtonX, GlobalVars.Instance.PromoMachine.PromoButtonY);

            PromoButtonText.text = GlobalVars.Instance.PromoMachine.PromoButtonText;
            if (GlobalVars.Instance.PromoMachine.PromoImage != null)
            {
                PromoImage.sprite = Sprite.Create(GlobalVars.Instance.PromoMachine.PromoImage, new Rect(0, 0, GlobalVars.Instance.PromoMachine.PromoImage.width, GlobalVars.Instance.PromoMachine.PromoImage.height), new Vector2(0f, 0f));
            }
           
        }
        
        
    }

    public void OnPromoButtonClicked()
    {
        //  skip the actual purchase if the popup notice is active
        if (MenuSystem.GetPopUpState() != MenuController.PopUpStates.PopUpNotice)
        {
            // Reads the action and SKU from the same source that OnEnable used for the layout.
            string PromoAction;
            string PromoSKU;
            if (GlobalVars.Instance.IsLevelUp)
            {
                PromoAction = GlobalVars.Instance.PromoB.PromoAction;
                PromoSKU = GlobalVars.Instance.PromoB.PromoSKU;
            }
            else
            {
                PromoAction = tempPromo.PromoAction;
                PromoSKU = tempPromo.PromoSKU;
            }

            // Action strings must match exactly; any other value does nothing.
            if (PromoAction == "BuyCoins")
            {
                // PurchaseCallback receives the outcome and looks up the amount on its own.
                BraneDexIAPStore.Instance.MakePurchase(PromoSKU, new BraneDexIAPStore.OnPurchaseDelegate(PurchaseCallback));
            }
            else if (PromoAction == "FreeCoins" )
            {
                ClaimFreeCoins();
            }
            else if (PromoAction == "Store")
            {
                MenuSystem.GotoStore();
            }
            else
            {
                return;
            }
        }
    }

    void PurchaseCallback(string sku, bool success, string error)
    {
        if (success)
        {
            int amount;
            // The amount is looked up when the callback runs, so it follows IsLevelUp and
            // tempPromo as they are at that moment. A failed purchase changes nothing.
            if (GlobalVars.Instance.IsLevelUp)
            {
                amount = GlobalVars.Instance.PromoB.PromoAmount;
            }
            else
            {
                amount = tempPromo.PromoAmount;
            }
            // For example, an amount of 5000 added to 20000 chips leaves 25000, which SaveData
            // then persists.
            GlobalVars.Instance.Player.Chips += (ulong)amount;
            GlobalVars.Instance.SaveData();
        }
    }

    /// <summary>
    /// Reads the amount from GlobalVars.Instance.Promo, not from tempPromo or PromoB, marks that
    /// promo claimed, and saves.
    /// </summary>
    void ClaimFreeCoins()
    {
        GlobalVars.Instance.Promo.PromoClaimed = true;
        GlobalVars.Instance.Player.Chips += (ulong)GlobalVars.Instance.Promo.PromoAmount;
        GlobalVars.Instance.SaveData();
    }

    public void PromoClose()
    {
        
        // While PopUpNotice is the popup state, closing does nothing.
        if (MenuSystem.GetPopUpState() != MenuController.PopUpStates.PopUpNotice)
        {
            MenuSystem.HidePopUps();
            // Closing a level-up promo reports back to the menu and clears IsLevelUp, so the next
            // OnEnable falls back to CurrentPromo. The thanks screen is shown only for a promo
            // that is not a level-up and has GoToThanks set.
            if (GlobalVars.Instance.IsLevelUp)
            {
                MenuSystem.PromoCloseCallback();
                GlobalVars.Instance.IsLevelUp = false;
            }
            else if(GlobalVars.Instance.GoToThanks)
            {
                MenuSystem.ShowThanksForPlaying();
            }
            // Cleared and reported on every close that gets past the guard.
            GlobalVars.Instance.PromoActive = false;
            GoogleAnalyticsController.reportPromoCloseEvent();
        }
        
    }
}
