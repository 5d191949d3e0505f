/*
 * Runs the welcome screen that grants the starting chips. On OK it plays the chip animation before
 * going to the main menu, or goes straight there when no animation is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class WelcomeScreenController : MonoBehaviour
{
	//Inspector
	public MenuController MenuSystem;
	public Text ChipsText;
    public ChipFly BonusChipAnimation = null;
    public GameObject CollectButton = null;
    private string FormatText = " Free chips on us!";
    

    void Start()
    {
		CollectButton.SetActive(true);
		// N0 adds group separators and no decimals, so 50000 becomes "50,000" under an English
		// culture.
		ChipsText.text = GlobalVars.Instance.GameData.StartingChips.ToString("N0") + FormatText;
		
		ButtonSelectorController.Instance.SelectWelcomeButton();
		MenuSystem.SetWelcomeState();
	}


	public void OKClicked()
    {
		// Hidden at once so OK can't start a second animation.
		CollectButton.SetActive(false);
        
		if(BonusChipAnimation != null)
        {
			AudioManager.Instance.PlaySFXOneShot(2);
			BonusChipAnimation.Launch(true, 100);
			BonusChipAnimation.OnChipsFinishedFlying += ChipsFinishedFlying;
		}
        else
        {
		    MenuSystem.GotoMainMenu();
        }
		
		GoogleAnalyticsController.reportWelcomeButtonEvent();
	}
    
	public void ChipsFinishedFlying()
    {
		// Unsubscribing keeps later animation runs from calling this handler again.
		BonusChipAnimation.OnChipsFinishedFlying -= ChipsFinishedFlying;
		MenuSystem.GotoMainMenu();
    }
}
