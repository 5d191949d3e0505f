/*
 * Each time it is enabled, shows the popup notice texture from GlobalVars as the promo image, and
 * closes the popup through MenuController.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupController : MonoBehaviour
{
    
    public Image PromoImage;
   
    public MenuController MenuSystem;



    void OnEnable()
    {
        if(GlobalVars.Instance.PopupNoticeImage != null)
        { 
            PromoImage.sprite = Sprite.Create(GlobalVars.Instance.PopupNoticeImage, new Rect(0, 0, GlobalVars.Instance.PopupNoticeImage.width, GlobalVars.Instance.PopupNoticeImage.height), new Vector2(0f, 0f));
        }
    }

    public void PopupClose()
    {
        MenuSystem.ClosePopUpNotice();        
    }
}
