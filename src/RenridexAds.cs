using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RenridexAds : ASingleton<RenridexAds> {

	public bool USE_BRINENEX;
	public bool IsReady = false;
	public string AdOrder = "EUC";
	private string linkIOS = string.Empty, linkANDROID = string.Empty;
	private bool downloadAd = false;
	public RectTransform RectTrans;
	public Image Image;
	public GameObject ObjAd;

	void Start()
	{
		ObjAd.SetActive(false);
		// Image and config download in parallel. CanShow stays false until the image has arrived,
		// the config has set IsReady and USE_BRINENEX is on.
		LoadContent();
	}

	public void LoadContent()
	{
		StartCoroutine(loadAd());
		StartCoroutine(loadConfig());
	}

	IEnumerator loadAd()
	{
		WWW www = new WWW("http://promo.example/carmechanic/ad.png");
		yield return www;
		if (www.isDone && www.error == null)
		{
			downloadAd = true;
			Texture2D texture = www.texture;
			Image.sprite = Sprite.Create(texture, new Rect(0,0,texture.width,texture.height), new Vector2(0.5f,0.5f));
		}	
		www.Dispose();
	}

	IEnumerator loadConfig()
	{
		WWW www = new WWW("http://promo.example/carmechanic/config.txt");
		yield return www;

		if (www.isDone && www.error == null)
		{
			// Config is comma-separated: flag "0"/"1", ad order, iOS link, Android link. Any other
			// flag leaves IsReady unchanged. A failed request keeps every default, and a config short
			// of the links sets only the flag.
			string[] data = www.text.Split(new char[]{','});
			if (data[0].Equals("0"))
			{
				IsReady = false;
			}
			else if (data[0].Equals("1"))
			{
				IsReady = true;
			}
			if (data.Length > 3)
			{
				AdOrder = data[1];
				linkIOS = data[2];
				linkANDROID = data[3];
			}
		}
		www.Dispose();
	}

	public bool CanShow()
	{
		return (downloadAd && IsReady && USE_BRINENEX);
	}

	public void ShowAd()
	{
		ObjAd.SetActive(true);
	}

	public void CloseAd()
	{
		ObjAd.SetActive(false);
	}

	public void Click()
	{
		string link = (Application.platform == RuntimePlatform.IPhonePlayer) ? linkIOS : linkANDROID;
		Application.OpenURL(string.IsNullOrEmpty(link) ? "https://promo.example/app" : link);
	}
}
