/*
 * Tests the level-ad popup in HomeScene. Each test puts the ad URL and image URL on a new
 * PelneVia, then opens a scene whose LevelAdsController is wired to plain GameObjects. It calls
 * the controller's public methods and checks which objects are active, the sprite it builds and
 * the lines written to the log. WaitForDownload runs frames until the image download ends.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelAdsTests : EngineTest
{
	// A 3x2 PNG.
	const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR42mMQUDCAIAY4CwAV1AJB3IXChQAAAABJRU5ErkJggg==";

	LevelAdsController ads;

	/// <summary>
	/// The ad data is set before Open so it is already there while the scene starts. With a null
	/// image the button stays hidden. Popup and download button start inactive, so the tests only
	/// see them active if the controller turns them on.
	/// </summary>
	void OpenHome(string url, string image)
	{
		PelneVia.pelneVia = new PelneVia();
		PelneVia.pelneVia.dataInfo.levelAds.url = url;
		PelneVia.pelneVia.dataInfo.levelAds.image = image;
		Open("HomeScene", () => {
			ads = Add<LevelAdsController>("LevelAds");
			ads.levelAdsBtn = new GameObject("Button");
			ads.levelAds = new GameObject("Popup");
			ads.levelAds.SetActive(false);
			ads.loading = new GameObject("Loading");
			ads.downloadBtn = new GameObject("Download");
			ads.downloadBtn.SetActive(false);
			ads.imageAds = Add<Image>("Image");
		});
	}

	static string WritePng()
	{
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
		File.WriteAllBytes(path, Convert.FromBase64String(Png));
		return new Uri(path).AbsoluteUri;
	}

	// Runs frames until the image shows or an error is printed.
	void WaitForDownload()
	{
		// The loop ends when loading hides, when anything new is logged, or after 200 rounds. The
		// sleep gives the download real time between frames.
		int printed = log.ToString().Length;
		for (int i = 0; i < 200 && ads.loading.activeSelf && log.ToString().Length == printed; i++)
		{
			Thread.Sleep(10);
			Frames(1);
		}
	}

	[Fact]
	public void PopupDownloadsTheImageAndDownloadOpensTheAd()
	{
		OpenHome("https://localhost/ad", WritePng());
		Assert.True(ads.levelAdsBtn.activeSelf);

		ads.PopupLevelAds();
		Assert.True(ads.levelAds.activeSelf && ads.loading.activeSelf);
		Assert.False(ads.levelAdsBtn.activeSelf);
		WaitForDownload();
		Assert.False(ads.loading.activeSelf);
		Assert.True(ads.downloadBtn.activeSelf);
		// Width 3 and rect height 2 match the PNG, so the sprite covers the whole texture.
		Assert.Equal(3, ads.imageAds.sprite.texture.width);
		Assert.Equal(2, ads.imageAds.sprite.rect.height);

		ads.HandleDownloadBtn();
		Assert.Equal(1, Count("Opens https://localhost/ad"));
		Assert.Equal(1, Count("Event sent: Click Level Ad, Advertisment, Download"));
		Assert.False(ads.levelAds.activeSelf);
		Assert.True(ads.levelAdsBtn.activeSelf);
		Assert.False(LevelAdsController.isPopupLevelAds);
	}

	[Fact]
	public void MissingAdDataKeepsTheButtonHidden()
	{
		OpenHome("https://localhost/ad", null);
		Assert.False(ads.levelAdsBtn.activeSelf);
	}

	[Fact]
	public void SecondPopupReusesTheSprite()
	{
		OpenHome("https://localhost/ad", WritePng());
		ads.PopupLevelAds();
		WaitForDownload();
		Sprite first = ads.imageAds.sprite;
		ads.CloseLevelAds();
		// The image URL now points at a file that does not exist, so only a sprite kept from the
		// first popup can pass these checks.
		PelneVia.pelneVia.dataInfo.levelAds.image = "file:///missing/ad.png";
		ads.PopupLevelAds();
		Assert.Same(first, ads.imageAds.sprite);
		Assert.False(ads.loading.activeSelf);
	}

	[Fact]
	public void ImageUrlWithoutAThreeLetterExtensionLogsTheError()
	{
		// The changed name ends in a four-letter extension, which is the error case under test.
		OpenHome("https://localhost/ad", WritePng().Replace(".png", ".jpeg"));
		ads.PopupLevelAds();
		WaitForDownload();
		Assert.Equal(1, Count("Not an image URL: "));
		Assert.False(ads.loading.activeSelf);
		Assert.Null(ads.imageAds.sprite);
	}
}
