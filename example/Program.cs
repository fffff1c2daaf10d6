// The host's part, as Unity would do it: names the scenes in build order, builds each one's objects when it
// loads, runs frames, and presses HomeScene's buttons as a player would. Art is blank placeholders.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// Each frame advances 1/30 s of game time, so Run's 200-frame limit is about 6.7 seconds and a
	/// gauge line every 15 frames comes once each half second.
	/// </summary>
	const float Step = 1 / 30f;

	/// <summary>
	/// These fields are filled by BuildLoading and BuildHome when their scenes load, and they are
	/// read by Main only after Run has reached HomeScene; before that they are null.
	/// </summary>
	static Image gauge;
	static Text title, price;
	static Image logo;
	static LevelAdsController levelAds;

	static void Main(string[] args)
	{
		// The first command-line argument, if given, is the level-ad URL; otherwise a default is
		// used.
		PelneVia.pelneVia.dataInfo.levelAds.url = args.Length > 0 ? args[0] : "https://localhost/level-ad";
		// The second argument, if given, is the ad image; otherwise it is a file URI to
		// level-ad.png beside the executable, which WWW reads from disk rather than over HTTP.
		PelneVia.pelneVia.dataInfo.levelAds.image = args.Length > 1 ? args[1]
			: new Uri(Path.Combine(AppContext.BaseDirectory, "level-ad.png")).AbsoluteUri;

		// The order of AddScene sets the build indexes, so Loading is 0, HomeScene is 1 and
		// TransitionScene is 2.
		Engine.AddScene("Loading", BuildLoading);
		Engine.AddScene("HomeScene", BuildHome);
		Engine.AddScene("TransitionScene", () => Add<LoadingSceneController>("LoadingSceneController"));
		// The load takes effect only at the end of a frame, so no scene exists until Run calls
		// Engine.Frame.
		SceneManager.LoadScene(0);

		Run(() => SceneManager.GetActiveScene().name == "HomeScene", 200);
		// One more frame is needed because the load sends Awake and OnEnable at the end of a
		// frame, while HomeScene's scripts get Start only in the frame after it.
		Run(() => false, 1);
		// Line breaks print as " / ", which keeps the title on one line.
		Console.WriteLine("Title: " + title.text.Replace("\n", " / "));
		Console.WriteLine("Logo: " + logo.sprite.name);
		Console.WriteLine("Price: " + price.text);
		Console.WriteLine("Level-ad button shown: " + levelAds.levelAdsBtn.activeSelf);

		// The button starts inactive in BuildHome, so this block runs only if LevelAdsController
		// has turned it on.
		if (levelAds.levelAdsBtn.activeSelf)
		{
			Console.WriteLine("> The player presses the level-ad button");
			AudioClipManager.instance.TapButton();
			levelAds.PopupLevelAds();
			Console.WriteLine("Pop-up shown: " + levelAds.levelAds.activeSelf + ", loading shown: " + levelAds.loading.activeSelf);
			// The image download finishes asynchronously and is checked once per frame; this waits
			// at most 300 frames (10 s) for the loading object to hide.
			Run(() => !levelAds.loading.activeSelf, 300);
			Sprite shown = levelAds.imageAds.sprite;
			// imageAds starts with no sprite, so nothing is printed unless one was set.
			if (shown != null)
				Console.WriteLine("Level ad shows a " + shown.texture.width + "x" + shown.texture.height + " image");
			Console.WriteLine("Download button shown: " + levelAds.downloadBtn.activeSelf);
			AudioClipManager.instance.TapButton();
			// The choice follows what the controller did: if the download button is up it is
			// pressed, otherwise the pop-up is closed.
			if (levelAds.downloadBtn.activeSelf)
			{
				Console.WriteLine("> The player presses the download button");
				levelAds.HandleDownloadBtn();
			}
			else
			{
				Console.WriteLine("> The player closes the pop-up");
				levelAds.CloseLevelAds();
			}
			Console.WriteLine("Pop-up shown: " + levelAds.levelAds.activeSelf + ", level-ad button shown: " + levelAds.levelAdsBtn.activeSelf);
		}

		Console.WriteLine("> The player goes home through the transition scene");
		AudioClipManager.instance.TapButton();
		LoadingSceneController.AsyncLoadScene("HomeScene");
		// Ten frames give the scene changes started here time to run; a LoadSceneAsync load
		// completes three frames after it starts.
		Run(() => false, 10);
	}

	// Runs frames until the condition holds, at most the given count, printing each scene change.
	static void Run(Func<bool> until, int frames)
	{
		// The condition is tested before each frame, so if it already holds on entry, no frame
		// runs.
		for (int i = 0; i < frames && !until(); i++)
		{
			// The scene is read before the frame so that a load done at the end of the frame shows
			// up as a change.
			string scene = SceneManager.GetActiveScene().name;
			Engine.Frame(Step);
			// The gauge prints only while Loading is active both before and after the frame, so it
			// is never read after a load has destroyed it; it prints every 15th frame as a
			// percentage of its x scale (for example, 0.42 prints as 42%).
			if (scene == "Loading" && SceneManager.GetActiveScene().name == "Loading" && i % 15 == 0)
				Console.WriteLine("Gauge: " + Math.Round(gauge.transform.localScale.x * 100) + "%");
			if (SceneManager.GetActiveScene().name != scene)
				Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
		}
	}

	static T Add<T>(string name) where T : Component, new()
	{
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>
	/// Setting i_gauge after AddComponent works because, during a scene build, Engine holds back
	/// Awake until the build method returns.
	/// </summary>
	static void BuildLoading()
	{
		gauge = Add<Image>("Gauge");
		Add<Loading>("Loading").i_gauge = gauge;
	}

	/// <summary>
	/// All Awake and OnEnable calls for these objects come after this returns, in creation order,
	/// so every field set here is in place when the scripts wake.
	/// </summary>
	static void BuildHome()
	{
		Add<Ads>("Banner");

		title = Add<Text>("Title");
		ChangeTextByRegion titleByRegion = title.gameObject.AddComponent<ChangeTextByRegion>();
		titleByRegion.origin = "Bubble Shooter\\nPop them all!";
		titleByRegion.china = "泡泡射手\\n全部弹出！";

		logo = Add<Image>("Logo");
		ChangeImageByRegion logoByRegion = logo.gameObject.AddComponent<ChangeImageByRegion>();
		logoByRegion.origin = new Sprite { name = "logo" };
		logoByRegion.china = new Sprite { name = "logo_cn" };

		price = Add<Text>("Price");
		ChangePriceByIOS priceByPlatform = price.gameObject.AddComponent<ChangePriceByIOS>();
		priceByPlatform.origin_price = "$0.99";
		priceByPlatform.ios_price = "0.99 USD";

		AudioClipManager audio = Add<AudioClipManager>("AudioClipManager");
		audio.audio = Add<AudioSource>("Sound");
		audio.music = Add<AudioSource>("Music");
		// The chained assignment parents both sources under the manager, so if the manager's
		// object is kept across loads, they are kept with it as its children.
		audio.audio.transform.parent = audio.music.transform.parent = audio.transform;
		audio.sfxButtonTap = new AudioClip { name = "button-tap" };

		levelAds = Add<LevelAdsController>("LevelAdsController");
		// The button, the pop-up and the download button start hidden; LevelAdsController decides
		// when each is shown.
		levelAds.levelAdsBtn = new GameObject("LevelAdsButton");
		levelAds.levelAdsBtn.SetActive(false);
		levelAds.levelAds = new GameObject("LevelAdsPopup");
		levelAds.levelAds.SetActive(false);
		// Loading starts active; Main waits for it to be hidden as the sign that the download has
		// ended.
		levelAds.loading = new GameObject("Loading");
		levelAds.downloadBtn = new GameObject("DownloadButton");
		levelAds.downloadBtn.SetActive(false);
		levelAds.imageAds = Add<Image>("ImageAds");
	}
}
