/*
 * Drives a level ad popup. On start, with internet, the ad button shows only if the ad data has
 * both a URL and an image. Opening the popup shows a loading indicator and downloads the image
 * once, caching it as a sprite for later openings; the download button appears once the sprite is
 * set. Pressing download opens the ad URL, closes the popup and sends a click event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelAdsController : MonoBehaviour {
	public GameObject levelAdsBtn;
	public GameObject downloadBtn;
	public GameObject loading;
	public GameObject levelAds;
	[HideInInspector]
	public Sprite icon;
	/// <summary>
	/// Static, so it is shared by every instance; true from opening the popup until closing it.
	/// </summary>
	public static bool isPopupLevelAds = false;
	public Image imageAds;

	void Start()
	{
		//Ads Level
		if(PelneVia.pelneVia.IsInternetConnection())
			SetEnableLevelAdsBtn(!string.IsNullOrEmpty(PelneVia.pelneVia.dataInfo.levelAds.url) && !string.IsNullOrEmpty(PelneVia.pelneVia.dataInfo.levelAds.image));
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void PopupLevelAds() {
		// Without an image target nothing happens, so the flag and the button stay unchanged.
		if (imageAds != null) {
			LevelAdsController.isPopupLevelAds = true;
			levelAds.SetActive (true);
			loading.SetActive (true);
			if (icon == null) {
				StartCoroutine (LoadIcon (PelneVia.pelneVia.dataInfo.levelAds.image));
			} else {
				SetSprite(icon);
			}
			SetEnableLevelAdsBtn (false);
		}
	}

	public void CloseLevelAds() {
		levelAds.SetActive (false);
		SetEnableLevelAdsBtn (true);
		LevelAdsController.isPopupLevelAds = false;
	}

	public void SetEnableLevelAdsBtn(bool enable) {
		levelAdsBtn.SetActive (enable);
	}

	public void HandleDownloadBtn() {
		Application.OpenURL (PelneVia.pelneVia.dataInfo.levelAds.url);
		CloseLevelAds ();
		SetEnableLevelAdsBtn (true);
		PelneVia.pelneVia.SendEvent ("Click Level Ad", "Advertisment", "Download");
	}

	IEnumerator LoadIcon(string URL)
	{
		// Downloads the URL only when its last dot is four characters from the end, as in "x/ad.png"
		// (dot at 4, length 8); otherwise it is logged and the loading hides.
		if(URL.LastIndexOf('.') != URL.Length - 4)
		{
			Debug.Log("Not an image URL: " + URL);
			loading.SetActive (false);
			yield break;
		}
		WWW imgurl = new WWW(URL);

		yield return imgurl;

		if (imgurl.error == null)
		{
			Texture2D texture = new Texture2D(1, 1, TextureFormat.RGB24, false);
			texture.LoadImage(imgurl.bytes);

			icon = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f));
			SetSprite (icon);
		    imgurl.Dispose();
		}
		else
		{
		    // On failure only the loading indicator hides; the download button stays hidden.
		    Debug.Log(imgurl.error);
		    imgurl.Dispose();
		    loading.SetActive (false);
		}
	}

	public void SetSprite(Sprite newSprite) {
		imageAds.sprite = icon;
		loading.SetActive (false);
		downloadBtn.SetActive (true);
	}
}
