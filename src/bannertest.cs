using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class bannertest : MonoBehaviour {

	public Image[] banners;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void UpdateBanners()
	{
		for ( int i = 0; i < banners.Length; i++ )
		{
			// Assumes GlobalVars holds at least as many banners as this array; the pivot is the
			// sprite's bottom-left corner.
			banners[i].sprite = Sprite.Create(GlobalVars.Instance.Banners[i].BannerImage, new Rect(0, 0, GlobalVars.Instance.Banners[i].BannerImage.width, GlobalVars.Instance.Banners[i].BannerImage.height), new Vector2(0,0) );
		}
	}
}
