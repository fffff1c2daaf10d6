/*
 * Tests BubblePrefabManager's static lookups: level cell code to template and rotation, random
 * colour draws by level, tutorial text by locale and list position, SpriteManager's bubble
 * sprites, and which manager stays after a reload. Each template is a GameObject named after its
 * field or array slot, so a returned object's name shows which template came back. xUnit builds a
 * new instance for each test, so the constructor opens a fresh GameScene every time. Tests that
 * change GlobalData or the locale put them back before asserting.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TemplateTests : EngineTest
{
	// Code, template and, for chains, locks and bumpers, the angle it gets.
	const string Table = "0 Normal0,1 Normal1,2 Normal2,3 Normal3,4 Normal4,5 firePrefab,6 waterPrefab,7 leafPrefab,"
		+ "8 sunPrefab,9 rainbowPrefab,10 metalPrefab,11 spikePrefab,12 icePrefab,13 Special2,15 dragonEgg,"
		+ "17 chain16Prefab -60,18 chain16Prefab 60,16 chain16Prefab 0,36 chain35Prefab -60,37 chain35Prefab 60,"
		+ "35 chain35Prefab 0,39 chain38Prefab -60,40 chain38Prefab 60,38 chain38Prefab 0,20 lock19Prefab -60,"
		+ "21 lock19Prefab 60,19 lock19Prefab 0,45 lock44Prefab -60,46 lock44Prefab 60,44 lock44Prefab 0,"
		+ "48 lock47Prefab -60,49 lock47Prefab 60,47 lock47Prefab 0,29 Bumper0 -60,30 Bumper0 60,22 Bumper0 0,"
		+ "33 Bumper1 -60,34 Bumper1 60,23 Bumper1 0,42 Bumper2 -60,43 Bumper2 60,41 Bumper2 0,26 Question,"
		+ "63 Special3,64 LanternDrain,65 giftPrefab,66 giftPrefab,67 giftPrefab,68 giftPrefab,69 Normal4,70 Normal5,"
		+ "72 smokePrefab,73 smokePrefab,76 smokePrefab,77 smokePrefab,78 cannonPrefab,79 cannonPrefab,80 cannonPrefab,"
		+ "81 cannonPrefab,82 cannonPrefab,83 cannonPrefab,100 KidPrefab,156 dragonEffect,157 scoredTextPrefab,"
		+ "200 DogPrefab,300 PlusPrefab";

	BubblePrefabManager manager;

	public TemplateTests()
	{
		Open("GameScene", () => {
			manager = Add<BubblePrefabManager>("BubblePrefabManager");
			// Every public GameObject field gets an object named after the field, for example
			// lock44Prefab, which lets the table name any template.
			foreach (FieldInfo field in typeof(BubblePrefabManager).GetFields().Where(f => f.FieldType == typeof(GameObject)))
				field.SetValue(manager, new GameObject(field.Name));
			// There are six normal, four special and three bumper templates.
			manager.NormalBubblePrefabs = Templates("Normal", 6);
			manager.SpecialPrefabs = Templates("Special", 4);
			manager.BumperPrefabs = Templates("Bumper", 3);
			manager.TutorialList = new[] { "tutorial_1_1_1", "tutorial_1_3_1" }.ToList();
		});
	}

	/// <summary>
	/// Gives name0 up to name(count-1). It is used both to fill the manager and to build the names
	/// a test expects.
	/// </summary>
	static GameObject[] Templates(string name, int count)
	{
		return Enumerable.Range(0, count).Select(i => new GameObject(name + i)).ToArray();
	}

	static string Draw(int id)
	{
		int arg = 0;
		return BubblePrefabManager.GetPrefab(id, ref arg).name;
	}

	[Fact]
	public void EachLevelCellCodeGivesItsTemplateAndRotation()
	{
		foreach (string[] row in Table.Split(',').Select(row => row.Split(' ')))
		{
			// 42 is not a colour, so the test checks that table codes leave the ref argument
			// unchanged.
			int arg = 42;
			GameObject template = BubblePrefabManager.GetPrefab(int.Parse(row[0]), ref arg);
			Assert.Equal(row[1], template.name);
			Assert.Equal(42, arg);
			if (row.Length > 2)
				Assert.Equal(float.Parse(row[2]), template.transform.eulerAngles.z);
		}
	}

	[Fact]
	public void RandomCodesDrawFourColoursBelowLevel211AndSixFromIt()
	{
		GlobalData.currentLevel = 210;
		// Codes 27 and 28 at level 210 must give only Normal0 to Normal3. Codes 50 to 54 at level
		// 211 must give Normal0 to Normal5. Each run has 200 draws, and Distinct with OrderBy
		// compares the sets of names and ignores order and how often each appears.
		string[] below = Enumerable.Range(0, 200).Select(i => Draw(27 + i % 2)).Distinct().OrderBy(n => n).ToArray();
		GlobalData.currentLevel = 211;
		string[] from = Enumerable.Range(0, 200).Select(i => Draw(50 + i % 5)).Distinct().OrderBy(n => n).ToArray();
		GlobalData.currentLevel = 1;
		Assert.Equal(Templates("Normal", 4).Select(t => t.name), below);
		Assert.Equal(Templates("Normal", 6).Select(t => t.name), from);
	}

	[Fact]
	public void UnknownCodeWarnsAndWritesItsColourAndAnEmptySlotFallsBackToTheFirst()
	{
		// Code 999 logs a warning, writes the chosen colour (0 to 3) into the argument and returns
		// that normal template. Clearing slot 2 then makes code 2 fall back to Normal0.
		int arg = -1;
		GameObject template = BubblePrefabManager.GetPrefab(999, ref arg);
		Assert.Equal(1, Count("ID NOT EXIST  -> 999"));
		Assert.InRange(arg, 0, 3);
		Assert.Same(manager.NormalBubblePrefabs[arg], template);
		manager.NormalBubblePrefabs[2] = null;
		Assert.Equal("Normal0", Draw(2));
	}

	[Fact]
	public void PrefabNameIsTheTemplatesName()
	{
		// Code 46 gives the name and also leaves the shared lock template turned to 60.
		Assert.Equal("lock44Prefab", BubblePrefabManager.GetPrefabName(46, 0));
		Assert.Equal(60, manager.lock44Prefab.transform.eulerAngles.z);
	}

	[Fact]
	public void TutorialTextFollowsTheRegionAndKeysHaveTheirListPosition()
	{
		// LC_ALL is set here and decides the region. The English text comes from the manager
		// itself, the Chinese text from its tutorial_1_3_1_cn field. GetIndexOf gives the key's
		// position in TutorialList, or -1 if the key is absent.
		string lang = Environment.GetEnvironmentVariable("LANG"), all = Environment.GetEnvironmentVariable("LC_ALL");
		Environment.SetEnvironmentVariable("LC_ALL", "en_GB.UTF-8");
		string english = BubblePrefabManager.GetTutorialText("tutorial_1_3_1");
		Environment.SetEnvironmentVariable("LC_ALL", "zh_CN.UTF-8");
		string chinese = BubblePrefabManager.GetTutorialText("tutorial_1_3_1");
		Environment.SetEnvironmentVariable("LANG", lang);
		Environment.SetEnvironmentVariable("LC_ALL", all);
		Assert.Equal("Tab here to switch bubbles!", english);
		Assert.Equal(manager.tutorial_1_3_1_cn, chinese);
		Assert.Equal(1, BubblePrefabManager.GetIndexOf("tutorial_1_3_1"));
		Assert.Equal(-1, BubblePrefabManager.GetIndexOf("tutorial_2_1_1"));
	}

	[Fact]
	public void BubbleSpritesForIdsZeroToFour()
	{
		SpriteManager sprites = Add<SpriteManager>("SpriteManager");
		sprites.BubbleSprites = Enumerable.Range(0, 5).Select(i => new Sprite()).ToArray();
		// Only ids 0 to 4 index BubbleSprites; anything outside gives null.
		Assert.Same(sprites.BubbleSprites[4], SpriteManager.GetSprite(4, 0));
		Assert.Same(sprites.BubbleSprites[0], SpriteManager.GetSprite(0, 0));
		Assert.Null(SpriteManager.GetSprite(5, 0));
		Assert.Null(SpriteManager.GetSprite(-1, 0));
	}

	[Fact]
	public void AManagerThatWakesBeforeTheOldOneIsDestroyedStays()
	{
		// A second manager of each kind wakes while the first one still exists. The newer ones are
		// kept across the reload, and the static lookups must then use them. The TutorialList is
		// copied over so the index check has data.
		Add<SpriteManager>("SpriteManager");
		BubblePrefabManager newer = Add<BubblePrefabManager>("BubblePrefabManager");
		newer.TutorialList = manager.TutorialList;
		SpriteManager sprites = Add<SpriteManager>("SpriteManager");
		sprites.BubbleSprites = new Sprite[5];
		sprites.BubbleSprites[1] = new Sprite();
		UnityEngine.Object.DontDestroyOnLoad(newer);
		UnityEngine.Object.DontDestroyOnLoad(sprites);
		Open("Reloaded", () => { });
		Assert.Equal(1, BubblePrefabManager.GetIndexOf("tutorial_1_3_1"));
		Assert.Same(sprites.BubbleSprites[1], SpriteManager.GetSprite(1, 0));
	}

	[Fact]
	public void NothingWithoutAManager()
	{
		// Nothing here survives the reload, so with no manager every lookup gives null or -1.
		Add<SpriteManager>("SpriteManager");
		Open("Empty", () => { });
		int arg = 0;
		Assert.Null(BubblePrefabManager.GetPrefab(5, ref arg));
		Assert.Null(BubblePrefabManager.GetPrefabName(5, 0));
		Assert.Null(BubblePrefabManager.GetTutorialText("tutorial_1_1_1"));
		Assert.Equal(-1, BubblePrefabManager.GetIndexOf("tutorial_1_1_1"));
		Assert.Null(SpriteManager.GetSprite(0, 0));
	}
}
