/*
 * Out-of-chips popup: shows and grants a chip amount equal to the current bet times 9 times
 * OOCmultiplier.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutOfChipsPopupController : MonoBehaviour
{
    public Text DescriptionText;
    private ulong OOCmultiplier = 30;

    public MenuController mmenu;

    void Start()
    {
        
    }

    void OnEnable()
    {
        // Recomputed on every enable, so the text follows the current bet; Bet 100 gives 100 * 9 *
        // 30 = 27000, which replaces "1000" in the localized text.
        ulong crap = GlobalVars.Instance.Player.Bet * 9 * OOCmultiplier;

        DescriptionText.text = LanguageManager.Instance.GetTextByKey("NoEnoughCoin").Replace("1000", crap.ToString()).Replace("<br>", "\n");
    }

    public void BuyClicked()
    {
        GlobalVars.Instance.Player.Chips = GlobalVars.Instance.Player.Chips + (GlobalVars.Instance.Player.Bet*9*OOCmultiplier);
        mmenu.HidePopUps();
        ButtonSelectorController.Instance.SelectSpinButton();
    }

    public void PurchaseCallback(string sku, bool success, string error)
    {

    }
}
