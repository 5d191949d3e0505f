/*
 * Lays out the thanks-screen promo button from the PromoThanks entry at ThanksPromoIndex each time
 * the object is enabled, and handles its click. Size, position, text and image all come from that
 * one entry. Every read goes through that index, so it has to be valid whenever this object is
 * enabled or clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThanksPromoController : MonoBehaviour
{

	public Button PromoButton;
	public Text PromoButtonText;
	
	public Image PromoImage;

	void OnEnable()
    {

		RectTransform iconRT = PromoButton.GetComponent<RectTransform>();
		iconRT.sizeDelta = new Vector2(GlobalVars.Instance.PromoThanks[GlobalVars.Instance.ThanksPromoIndex].PromoButtonWidth, GlobalVars.Instance.PromoThanks[GlobalVars.Instance.ThanksPromoIndex].PromoButtonHeight);
		iconRT.anchoredPosition = new Vector2(GlobalVars.Instance.PromoThanks[GlobalVars.Instance.ThanksPromoIndex].PromoButtonX, GlobalVars.Instance.PromoThanks[GlobalVars.Instance.ThanksPromoIndex].PromoButtonY);



		PromoButtonText.text = GlobalVars.Instance.PromoThanks[GlobalVars.Instance.ThanksPromoIndex].PromoButtonText;


		// With no promo texture, the Image keeps whatever sprite it already had.
		if(GlobalVars.Instance.PromoThanks[GlobalVars.Instance.ThanksPromoIndex].PromoImage != null) {
			PromoImage.sprite = Sprite.Create(GlobalVars.Instance.PromoThanks[GlobalVars.Instance.ThanksPromoIndex].PromoImage,
												new Rect(0,0,GlobalVars.Instance.PromoThanks[GlobalVars.Instance.ThanksPromoIndex].PromoImage.width, GlobalVars.Instance.PromoThanks[GlobalVars.Instance.ThanksPromoIndex].PromoImage.height),
												new Vector2(0,0));
		}

	}

	public void OnPromoButtonClicked()
    {
		string promoAction = GlobalVars.Instance.PromoThanks[GlobalVars.Instance.ThanksPromoIndex].PromoAction;
		// Only the "Ad" action opens PromoTargetURL; the analytics event is sent for every action.
		if(promoAction == "Ad") {
			Application.OpenURL(GlobalVars.Instance.PromoThanks[GlobalVars.Instance.ThanksPromoIndex].PromoTargetURL);
		}

		GoogleAnalyticsController.reportThanksPromoButtonEvent( GlobalVars.Instance.PromoThanks[GlobalVars.Instance.ThanksPromoIndex].PromoAction);
	}
}
