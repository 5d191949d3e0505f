/*
 * Shows promo banners on the thanks screen from GlobalVars banner data. A click opens the banner's
 * link, using the TV link on Fire TV, and reports the click to analytics.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThanksForPlayingController : MonoBehaviour
{
	public Image[] banners;
	public List<GameObject> BannerObjects;

	private int thisAd;

	// Use this for initialization
	void Start ()
    {
		UpdateBanners();		
	}

	void OnEnable ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}


    public void UpdateBanners()
    {
		// banners and BannerObjects need at least BannersToShow entries; each sprite covers the
		// whole texture with a bottom-left pivot.
		for(int i = 0; i < GlobalVars.Instance.BannersToShow; ++i)
        {
			banners[i].sprite = Sprite.Create(GlobalVars.Instance.Banners[i].BannerImage, new Rect(0,0,GlobalVars.Instance.Banners[i].BannerImage.width, GlobalVars.Instance.Banners[i].BannerImage.height),new Vector2(0,0));
			BannerObjects[i].SetActive(true);

		}
	}


	public void OnBannerClick(int index)
    {
		string targetURL = "";
		if(GlobalVars.Instance.FIRETV) 
        {
			targetURL = GlobalVars.Instance.Banners[index].BannerTVURL;
		}
		else 
        {
			targetURL = GlobalVars.Instance.Banners[index].BannerURL;
		}
		
		Application.OpenURL(targetURL);
		GoogleAnalyticsController.reportThanksBannerButtonEvent(index, targetURL);

	}
		
}
