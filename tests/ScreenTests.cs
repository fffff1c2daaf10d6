/*
 * Tests small scene components: the loading gauge, the transition scene, the banner, the region
 * switches, the iOS price label and the particle sorting order. Engine.AddScene registers a scene
 * with a setup action. Engine.Frame and Frames step time. Open loads a scene and runs its setup.
 * Most tests set static state such as PelneVia, the locale or Application.platform before a scene
 * opens, because the components read it as they start.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : EngineTest
{
	[Fact]
	public void LoadingGaugeFillsOverThreeSecondsThenLoadsBuildIndexOne()
	{
		Image gauge = null;
		// Scenes are numbered in the order they are added, so Loading is build index 0 and
		// HomeScene is 1.
		Engine.AddScene("Loading", () => {
			gauge = Add<Image>("Gauge");
			Add<Loading>("Loading").i_gauge = gauge;
		});
		Engine.AddScene("HomeScene", () => { });
		SceneManager.LoadScene(0);
		// This first frame only starts the scene. After that, each 0.3 s frame adds 0.1 to the
		// gauge: after the first loop frame it is 0.1, after the ninth it is 0.9, and the scene is
		// still Loading. Two more frames give the gauge time to reach 1 and the next scene time to
		// load.
		Engine.Frame(0.3f);
		for (int frame = 1; frame < 10; frame++)
		{
			Engine.Frame(0.3f);
			Assert.Equal(frame * 0.1f, gauge.transform.localScale.x, 4);
			Assert.Equal("Loading", SceneManager.GetActiveScene().name);
		}
		Engine.Frame(0.3f);
		Engine.Frame(0.3f);
		Assert.True(gauge.transform.localScale.x >= 1);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void AsyncLoadSceneGoesThroughTransitionSceneToTheNamedScene()
	{
		Engine.AddScene("HomeScene", () => { });
		Engine.AddScene("TransitionScene", () => Add<LoadingSceneController>("Controller"));
		Engine.AddScene("GameScene", () => { });
		// Two frames land in TransitionScene. Its controller needs three more frames before
		// GameScene is active.
		LoadingSceneController.AsyncLoadScene("GameScene", true);
		Frames(2);
		Assert.Equal("TransitionScene", SceneManager.GetActiveScene().name);
		Frames(3);
		Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void BannerShowsOnStartWithCountersResetAndHidesWhenTheSceneUnloads()
	{
		// The counters start above zero so the test can show that the banner's start resets them.
		// The banner id is the scene name followed by "_Banner".
		PelneVia.pelneVia = new PelneVia { countRequestBanner = 4, countRequestInterstitial = 2 };
		Ads ads = null;
		Open("HomeScene", () => ads = Add<Ads>("Banner"));
		Assert.Equal(1, Count("Banner shown"));
		Assert.Equal(0, PelneVia.pelneVia.countRequestBanner);
		Assert.Equal(0, PelneVia.pelneVia.countRequestInterstitial);
		Assert.Equal("HomeScene_Banner", ads.sceneBannerId);
		Open("Next", () => { });
		Assert.Equal(1, Count("Banner hidden"));
	}

	[Fact]
	public void BannerErrorOnUnloadIsOnlyLogged()
	{
		Open("HomeScene", () => Add<Ads>("Banner"));
		// With PelneVia null, the banner's teardown fails while the scene unloads. The test checks
		// that this failure is only logged and the switch to Next still happens.
		PelneVia.pelneVia = null;
		Open("Next", () => { });
		PelneVia.pelneVia = new PelneVia();
		Assert.Equal(1, Count("OnDestroy in Ads method"));
		Assert.Equal("Next", SceneManager.GetActiveScene().name);
	}

	[Theory]
	[InlineData("zh_CN.UTF-8", "china")]
	[InlineData("en_US.UTF-8", "origin")]
	public void RegionContentFollowsTheLocale(string locale, string expected)
	{
		// LANG and LC_ALL are saved and restored. LC_ALL is cleared so LANG alone decides the
		// region. The checks run after the restore, so the choice was made when the scene opened.
		// The text fields hold a literal backslash-n, and the label must show it as a real
		// newline.
		string lang = Environment.GetEnvironmentVariable("LANG"), all = Environment.GetEnvironmentVariable("LC_ALL");
		Environment.SetEnvironmentVariable("LANG", locale);
		Environment.SetEnvironmentVariable("LC_ALL", null);
		Sprite origin = new Sprite { name = "origin" }, china = new Sprite { name = "china" };
		Image image = null;
		SpriteRenderer renderer = null;
		Text text = null;
		Open("HomeScene", () => {
			image = Add<Image>("Image");
			ChangeImageByRegion byImage = image.gameObject.AddComponent<ChangeImageByRegion>();
			byImage.origin = origin;
			byImage.china = china;
			renderer = Add<SpriteRenderer>("Sprite");
			ChangeSpriteByRegion bySprite = renderer.gameObject.AddComponent<ChangeSpriteByRegion>();
			bySprite.origin = origin;
			bySprite.china = china;
			text = Add<Text>("Text");
			ChangeTextByRegion byText = text.gameObject.AddComponent<ChangeTextByRegion>();
			byText.origin = "origin\\nline";
			byText.china = "china\\nline";
		});
		Environment.SetEnvironmentVariable("LANG", lang);
		Environment.SetEnvironmentVariable("LC_ALL", all);
		Assert.Equal(expected, image.sprite.name);
		Assert.Equal(expected, renderer.sprite.name);
		Assert.Equal(expected + "\nline", text.text);
	}

	[Fact]
	public void PriceFollowsThePlatformEachTimeTheLabelIsEnabled()
	{
		// Switching the platform while the label is off and then turning it back on shows that the
		// price is picked again on each enable, not once.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Text label = null;
		Open("Shop", () => {
			label = Add<Text>("Price");
			ChangePriceByIOS price = label.gameObject.AddComponent<ChangePriceByIOS>();
			price.origin_price = "$0.99";
			price.ios_price = "0.99 USD";
		});
		Assert.Equal("0.99 USD", label.text);
		label.gameObject.SetActive(false);
		Application.platform = RuntimePlatform.LinuxPlayer;
		label.gameObject.SetActive(true);
		Assert.Equal("$0.99", label.text);
	}

	[Fact]
	public void ParticleSystemDrawsAtSortingOrderTwenty()
	{
		// One frame is enough for the item to put its renderer at sorting order 20.
		Renderer renderer = Add<Renderer>("Particles");
		renderer.gameObject.AddComponent<ParticleSystem>();
		renderer.gameObject.AddComponent<ParticleSystemItem>();
		Frames(1);
		Assert.Equal(20, renderer.sortingOrder);
	}
}
