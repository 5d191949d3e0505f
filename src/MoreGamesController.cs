/*
 * Shows the banner list stored in GlobalVars and opens a banner's link when it is clicked,
 * choosing the TV link on FIRETV devices.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MoreGamesController : MonoBehaviour
{
    public Image[] banners;

    public List<GameObject> BannerObjects;

	// Use this for initialization
	void Start ()
    {
        UpdateBanners();
	}

    public void UpdateBanners()
    {
        // BannersToShow must not exceed the length of banners, BannerObjects or Banners, since
        // each is indexed by i.
        for (int i = 0; i < GlobalVars.Instance.BannersToShow; i++)
        {
            // The sprite spans the whole texture, with its pivot at the bottom-left corner.
            banners[i].sprite = Sprite.Create(GlobalVars.Instance.Banners[i].BannerImage, new Rect(0, 0, GlobalVars.Instance.Banners[i].BannerImage.width, GlobalVars.Instance.Banners[i].BannerImage.height), new Vector2(0, 0));
            BannerObjects[i].SetActive(true);
        }
    }

    public void OnBannerClick(int index)
    {
        string url = "";

        if (GlobalVars.Instance.FIRETV)
        {
            url = GlobalVars.Instance.Banners[index].BannerTVURL;
        }
        else
        {
            url = GlobalVars.Instance.Banners[index].BannerURL;
        }
        
        Application.OpenURL(url);
        GoogleAnalyticsController.reportBannerButtonEvent(index, url);
    }
}
