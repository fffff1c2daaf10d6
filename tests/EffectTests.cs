/*
 * Builds a GameScene with a board, a gameplay controller and an Effect holding prefab objects,
 * then drives Effect's coroutines frame by frame through Engine. What is on screen is found as
 * active "(Clone)" copies of each prefab, found by name, and what played is found by counting the
 * Animator lines printed. Because each test gets a new engine from EngineTest, the clone pools and
 * counts start empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class EffectTests : EngineTest
{
	Effect effect;
	BubbleBoard board;
	Transform parent;

	/// <summary>
	/// This runs before each test; Open's two frames finish waking and starting the scene. fx
	/// carries an Animator so that its copies print "animates" lines, and there are four leaf
	/// prefabs, at indexes 0 to 3.
	/// </summary>
	public EffectTests()
	{
		Open("GameScene", () => {
			board = Add<BubbleBoard>("Board");
			GameplayController gameplay = Add<GameplayController>("Gameplay");
			gameplay._bubbleBoard = board;
			effect = Add<Effect>("Effect");
			effect.gameplayController = gameplay;
			effect.effect = Add<SpriteRenderer>("fx").gameObject;
			effect.effect.AddComponent<Animator>();
			effect.CombineFirstEffect = Add<SpriteRenderer>("intro").gameObject;
			effect.LeafPrefabs = new[] { new GameObject("leaf0"), new GameObject("leaf1"), new GameObject("leaf2"), new GameObject("leaf3") };
			parent = new GameObject("Parent").transform;
		});
	}

	/// <summary>
	/// Engine.Clone names copies "&lt;name&gt;(Clone)", and copies that are hidden for reuse are
	/// left out by the activeSelf check.
	/// </summary>
	static GameObject[] Shown(string name)
	{
		return Engine.objects.Where(go => go.name == name + "(Clone)" && go.activeSelf).ToArray();
	}

	/// <summary>
	/// Only x and y are compared; z is ignored.
	/// </summary>
	static float Distance(Vector3 a, Vector3 b)
	{
		return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
	}

	[Fact]
	public void FireBlastSpreadsOverTwoHexRingsAndReusesItsEffects()
	{
		// The first step runs at once and shows only the centre; after three frames there are 7
		// effects (the centre and its six neighbours), and after six frames there are 19, two hex
		// rings.
		effect.StartCoroutine(effect.ActiveFire(3, 5, parent));
		Assert.Single(Shown("fx"));
		Frames(3);
		Assert.Equal(7, Shown("fx").Length);
		Frames(3);
		GameObject[] blast = Shown("fx");
		Assert.Equal(19, blast.Length);
		Assert.All(blast, fx => Assert.Same(parent, fx.transform.parent));
		Vector3 centre = board.IndexToPosition(3, 5);
		float R = Bubble.BUBBLE_RADIUS;
		List<float> distances = blast.Select(fx => Distance(fx.transform.localPosition, centre)).OrderBy(d => d).ToList();
		// With R = 0.5 the expected distances are 0 for the centre, six of 1.0 for the first ring,
		// six of about 1.732 (2R·√3) for the second ring's in-between cells, and six of 2.0 for
		// cells two steps along a line.
		Assert.Equal(new[] { 0f }.Concat(Enumerable.Repeat(2 * R, 6)).Concat(Enumerable.Repeat(2 * R * (float)Math.Sqrt(3), 6))
			.Concat(Enumerable.Repeat(4 * R, 6)), distances, new Near());
		Assert.Equal(19, Count("fx(Clone) animates FireActive"));

		// After 18 more frames every effect is hidden, and EffectBubbles keeps them in creation
		// order with the listed z rotations.
		Frames(18);
		Assert.Empty(Shown("fx"));
		Assert.Equal(new float[] { 0, 90, 0, 0, -90, 180, 180, 90, 40, 20, 0, -20, -40, -90, 230, 210, 180, 150, 130 },
			effect.EffectBubbles.Select(fx => fx.transform.eulerAngles.z));
		effect.StartCoroutine(effect.ActiveFire(3, 5, parent));
		Frames(6);
		// Comparing the sets ordered by hash shows that the second blast reuses the same 19
		// objects and makes no new ones.
		Assert.Equal(blast.OrderBy(fx => fx.GetHashCode()), Shown("fx").OrderBy(fx => fx.GetHashCode()));
	}

	[Fact]
	public void SunIsClippedToTheBoardAndEarthIsNot()
	{
		effect.StartCoroutine(effect.ActiveEarthRun(0, 0, parent));
		Assert.Equal(board.IndexToPosition(0, 0), Shown("intro").Single().transform.localPosition);
		Frames(16);
		Assert.Equal(0, Count("SunExplore"));
		// Every frame, each sun effect must lie between x = 0 and 12R = 6, so none leaves the
		// board's columns.
		for (int i = 0; i < 60; i++)
		{
			Frames(1);
			Assert.All(Shown("fx"), fx => Assert.InRange(fx.transform.localPosition.x, 0, 12 * Bubble.BUBBLE_RADIUS));
		}
		Assert.InRange(Count("fx(Clone) animates SunExplore"), 1, 148);

		Frames(40);
		effect.ActiveEarth(0, 0, parent);
		Assert.Equal(7, Count("fx(Clone) animates EarthActive"));
		// Earth effects are not clipped: at cell (0, 0), some sit left of x = 0.
		Assert.Contains(Shown("fx"), fx => fx.transform.localPosition.x < 0);
		effect.ActiveEarthFire(0, 0, parent);
		// ActiveEarthFire adds 19 more EarthActive plays to the 7 from ActiveEarth.
		Assert.Equal(26, Count("fx(Clone) animates EarthActive"));
		Frames(30);
		Assert.Empty(Shown("fx"));
	}

	[Fact]
	public void FireSweepGoesOneColumnEachStepInEitherDirection()
	{
		Transform sweeper = new GameObject("Sweeper").transform;
		sweeper.parent = parent;
		// The sweep runs from column 2 to 5 over rows 0 and 1, so its first step shows one effect
		// per row, in column 2.
		effect.StartCoroutine(effect.ActiveFireCombineEffect(sweeper, 2, 5, 0, 1));
		Assert.Equal(new[] { board.IndexToPosition(2, 0), board.IndexToPosition(2, 1) }, Shown("fx").Select(fx => fx.transform.localPosition));
		Frames(9);
		GameObject[] sweep = Shown("fx");
		// After nine frames, 4 columns (2 to 5) times 2 rows make 8 effects; each is placed under
		// the sweeper's parent, not under the sweeper, and faces 270 when moving right.
		Assert.Equal(8, sweep.Length);
		Assert.All(sweep, fx => Assert.Same(parent, fx.transform.parent));
		Assert.All(sweep, fx => Assert.Equal(270, fx.transform.eulerAngles.z));
		Assert.Contains(sweep, fx => fx.transform.localPosition.Equals(board.IndexToPosition(5, 1)));

		Frames(30);
		effect.StartCoroutine(effect.ActiveFireCombineEffect(sweeper, 5, 2, 0, 1));
		// Ordering by y and reversing puts row 0 (y = 0) ahead of row 1 (y ≈ -0.866); going left,
		// from 5 to 2, the effects face 90.
		Assert.Equal(new[] { board.IndexToPosition(5, 0), board.IndexToPosition(5, 1) }, Shown("fx").Select(fx => fx.transform.localPosition).OrderBy(p => p.y).Reverse());
		Assert.All(Shown("fx"), fx => Assert.Equal(90, fx.transform.eulerAngles.z));
	}

	[Fact]
	public void WaterSweepPlaysByTypeAndNoRowsMakeNone()
	{
		Transform sweeper = new GameObject("Sweeper").transform;
		effect.StartCoroutine(effect.ActiveFireCombineEffect(sweeper, 0, 1, 2, 2));
		Frames(30);
		// The last call runs rows from 2 down to 1 and must show nothing, so the four effects come
		// from the first two calls. All four must be at rotation 0, although the fire sweep before
		// them turned its effects.
		effect.StartCoroutine(effect.ActiveWaterCombineEffect(sweeper, 1, 0, 2, 2));
		effect.StartCoroutine(effect.ActiveWaterCombineEffect(sweeper, 0, 1, 2, 2, 1));
		effect.StartCoroutine(effect.ActiveWaterCombineEffect(sweeper, 0, 3, 2, 1));
		Frames(3);
		Assert.Equal(2, Count("WaterActive"));
		Assert.Equal(2, Count("WaterExplore"));
		Assert.Equal(4, Shown("fx").Length);
		Assert.All(Shown("fx"), fx => Assert.Equal(0, fx.transform.eulerAngles.z));
	}

	[Fact]
	public void LeafShowsAtZMinusThreeAndIsKeptPerTypeForReuse()
	{
		effect.BreakLeafBubble(new Vector3(1, 2, 5), 2);
		GameObject leaf = Shown("leaf2").Single();
		// The leaf is placed at z = -3 whatever z it is given: 5 here and 0 below.
		Assert.Equal(new Vector3(1, 2, -3), leaf.transform.position);
		Frames(40);
		Assert.False(leaf.activeSelf);
		Assert.Same(leaf, effect.Tree11Green);
		effect.BreakLeafBubble(new Vector3(4, 4, 0), 2);
		// Type 7 is not one of the four prefab indexes; the test expects it to show a leaf0 copy.
		effect.BreakLeafBubble(new Vector3(4, 4, 0), 7);
		// A second type-2 break moves the same hidden leaf back into view instead of making a new
		// one.
		Assert.Same(leaf, Shown("leaf2").Single());
		Assert.Equal(new Vector3(4, 4, -3), leaf.transform.position);
		Assert.Single(Shown("leaf0"));
	}

	[Fact]
	public void BirdsDragonAndCrystalAreCopiedAndTheBirdFliesAndHides()
	{
		// The bird prefab carries a SkeletonAnimation so that BirdFlying can return that component
		// of its copy.
		effect.BirdPrefab = Add<SkeletonAnimation>("bird").gameObject;
		effect.Bird2 = new GameObject("bird2");
		effect.bird3 = new GameObject("bird3");
		effect.birds = new[] { new GameObject("bird4"), new GameObject("bird5") };
		effect.DragonBurst = new GameObject("dragon");
		effect.Crystal = new GameObject("crystal");
		effect.Crystal.transform.position = new Vector3(2, 3, 0);
		// Added outside a scene build, BirdFly wakes at once and becomes BirdFly.instance; its
		// FlyGo plays Fly on the Animator added before it, which prints the line counted below.
		GameObject flyer = Add<Animator>("flyer").gameObject;
		flyer.AddComponent<BirdFly>();

		effect.CreateBird();
		Assert.All(new[] { "bird2", "bird3", "bird4", "bird5" }, name => Assert.Single(Shown(name)));
		SkeletonAnimation bird = effect.BirdFlying();
		Assert.Same(Shown("bird").Single(), bird.gameObject);
		effect.BurstDragon(new Vector3(1, 1, 0));
		Assert.Equal(new Vector3(1, 1, 0), Shown("dragon").Single().transform.position);
		effect.CreateCrystal();
		Assert.Equal(new Vector3(2, 3, 0), Shown("crystal").Single().transform.position);

		effect.DisableBird();
		Assert.False(flyer.activeSelf);
		effect.EnableBird();
		Assert.True(flyer.activeSelf);
		Assert.Equal(1, Count("flyer animates Fly"));
	}

	/// <summary>
	/// Floats within 1e-4 of each other count as equal; GetHashCode returns 0 for every value so
	/// that the comparison always falls to Equals, since nearby floats would otherwise hash apart.
	/// </summary>
	class Near : IEqualityComparer<float>
	{
		public bool Equals(float a, float b) => Math.Abs(a - b) < 1e-4;
		public int GetHashCode(float value) => 0;
	}
}
