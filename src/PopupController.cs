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
        }
    }

    /// <summary>
    /// MenuSystem must be assigned in the scene, because closing the notice is handed entirely to
    /// it.
    /// </summary>
    public void PopupClose()
    {
        MenuSystem.ClosePopUpNotice();        
    }
}
