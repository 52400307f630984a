/*
 * Checks how obstacles, pickups, cannons and bosses are placed, mostly through ObstacleManagerV2
 * in the game scene and once through the older ObstacleManager built by hand. Tests change the
 * manager's distance fields before time runs, then follow placements by reading its private
 * lastObstacle and finding which pool a clone came from by its name. Until steps time 0.1 s at a
 * time until a condition holds, and BossRun sets distances that make cannons and the boss due
 * almost at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Spawning: ObstacleManagerV2's placements, bands and boss rules, and the older ObstacleManager.</summary>
public class SpawnTests
{
	internal static string Save(int level, bool bossAttack = false, string extra = "")
	{
		// Builds the save text with the Level and BossAttack lines, then any extra lines, each
		// ending in a newline.
		return Play.Save("Level=" + level + "\nBossAttack=" + bossAttack + "\n" + extra);
	}

	// Steps 0.1 s at a time (tapping every tapEvery s when given) until done, failing after limit seconds.
	internal static void Until(Func<bool> done, float limit, int tapEvery = 0)
	{
		for (int i = 0; !done(); i++)
		{
			// A limit of 10 s allows 100 steps of 0.1 s.
			Assert.True(i < limit * 10, "timed out");
			// With tapEvery 2 it taps on the first step and then every 20 steps.
			if (tapEvery > 0 && i % (tapEvery * 10) == 0)
			{
				Engine.Tap();
			}
			Play.Seconds(0.1f);
		}
	}

	static GameObject Last(ObstacleManagerV2 om)
	{
		// lastObstacle is private, so it is read by reflection.
		return (GameObject)typeof(ObstacleManagerV2).GetField("lastObstacle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(om);
	}

	static bool From(PoolingSystem pool, GameObject obj)
	{
		// A pooled clone is matched by its prefab name plus "(Clone)", not by reference.
		return pool.poolingItems.Any(item => obj.name == item.prefab.name + "(Clone)");
	}

	// Obstacles overlap behind the whale, so one is placed every tick; a cannon is due at each.
	static GameScene BossRun(string save)
	{
		GameScene scene = Play.Game(save);
		ObstacleManagerV2 om = scene.obstacleManager;
		om.startDistance = -700;
		// Equal minimum and maximum fix each gap at -25, cannon gaps are 1 to 2, and the boss is
		// due at 60.
		om.minSpawnDistance = om.maxSpawnDistance = -25;
		om.canonDistMin = 1;
		om.canonDistMax = 2;
		om.bossDistance = 60;
		return scene;
	}

	[Fact]
	public void ObstaclesStartAtStartDistanceAndFollowByGapPlusSize()
	{
		GameScene scene = Play.Game(Save(1));
		ObstacleManagerV2 om = scene.obstacleManager;
		Play.Seconds(0.5f);
		GameObject first = Object.FindObjectOfType<ObstacleModule>().gameObject;
		GameObject second = Last(om);
		// The first obstacle sits at startDistance (250) and comes from the super easy pool.
		Assert.Equal(new Vector3(250, 0, 0), first.transform.position);
		Assert.True(From(om.poolObstacleSE, first));
		// The gap is the x difference minus the earlier obstacle's boundSize, and it must stay
		// within 60 to 139.
		Assert.InRange(second.transform.position.x - 250 - first.GetComponent<ObstacleModule>().boundSize, 60, 139);
		// Waits up to 15 s for the next placement, by which time the whale must have passed 250.
		Until(() => Last(om) != second, 15);
		Assert.True(scene.player.playerPos >= 250);
		Assert.InRange(Last(om).transform.position.x - second.transform.position.x - second.GetComponent<ObstacleModule>().boundSize, 60, 139);
	}

	// The whale stays at x 0 then, so the thresholds pick the band; pools 0 super easy to 3 hard, 4 ice floe.
	[Theory]
	[InlineData(0, 2500, 4000, 6500, false, false, "0")]
	[InlineData(-1, 0, 4000, 6500, false, false, "1")]
	[InlineData(-2, -1, 4000, 6500, false, false, "12")]
	[InlineData(-3, -2, -1, 6500, false, false, "23")]
	[InlineData(-4, -3, -2, -1, false, false, "23")]
	[InlineData(-1, 2500, 4000, 6500, true, true, "4")]
	[InlineData(-1, 2500, 4000, 6500, false, true, "0")]
	public void PoolFollowsDistanceBandIceFloeAndBossObstacles(int superEasy, int easy, int medium, int hard, bool iceFloe, bool bossObstacles, string pools)
	{
		ObstacleManagerV2 om = Play.Game(Save(1)).obstacleManager;
		om.superEasyDistance = superEasy;
		om.easyDistance = easy;
		om.mediumDistance = medium;
		om.hardDistance = hard;
		om.iceFloeSpawn = iceFloe;
		om.bossObstacles = bossObstacles;
		Play.Seconds(0.5f);
		PoolingSystem[] byDifficulty = { om.poolObstacleSE, om.poolObstacleE, om.poolObstacleM, om.poolObstacleH, om.poolIceFloe };
		// The index of the pool the last obstacle came from must be one of the digits allowed.
		// With superEasy -1 and easy 0, the whale at x 0 is past the first threshold only, so only
		// pool 1 fits; with bossObstacles on, the super easy pool is used unless ice floe is on.
		Assert.Contains(Array.FindIndex(byDifficulty, pool => From(pool, Last(om))).ToString(), pools);
	}

	[Fact]
	public void LandStripInProgressHoldsOffTheBoss()
	{
		GameScene scene = BossRun(Save(5));
		scene.obstacleManager.startDistance = -300;
		scene.obstacleManager.bossDistance = 150;
		Until(() => Last(scene.obstacleManager)?.GetComponent<ObstacleModule>().isLand == true, 10);
		// The strip is taken to reach 300 past its own position, which must lie beyond
		// bossDistance (150) plus 10.
		float end = Last(scene.obstacleManager).transform.position.x + 300;
		Assert.True(end > 160);
		// The boss must not come before the whale nears the strip's end, and must come within 2 s
		// after, once the whale is past the end.
		Until(() => scene.player.playerPos >= end - 10, 20);
		Assert.Null(Object.FindObjectOfType<Boss_NoDanger>());
		Until(() => Object.FindObjectOfType<Boss_NoDanger>() != null, 2);
		Assert.True(scene.player.playerPos >= end);
	}

	// Level 15's boss, Craby, passes by on the super easy obstacles; at its end the run goes on as before.
	[Fact]
	public void LevelBossComesPastBossDistanceWithItsTitleAndCountsItsObjectiveAtItsEnd()
	{
		GameScene scene = BossRun(Save(15));
		ObstacleManagerV2 om = scene.obstacleManager;
		bool canon = false;
		Until(() =>
		{
			Assert.Null(Object.FindObjectOfType<Boss_NoDanger>());
			// Records whether a cannon was placed at any point before bossDistance, which on this
			// boss level must not happen.
			canon |= Last(om)?.name == "CanonRoot(Clone)";
			return scene.player.playerPos >= om.bossDistance;
		}, 10);
		Play.Seconds(0.4f);
		Boss_NoDanger boss = Object.FindObjectOfType<Boss_NoDanger>();
		Assert.False(canon);
		Assert.Equal("Craby(Clone)", boss.name);
		Assert.Equal(LocalizationText.GetText("crab"), om.bossTxt.text);
		// While the boss is on, scoring stops and the counter animator's StopCounter is set.
		Assert.False(scene.gameManager.getScore);
		Assert.True(om.uiController.GetBool("StopCounter"));
		Assert.True(om.bossObstacles);
		// Within 7.5 s the boss is gone, scoring resumes, objective 44 unlocks and both boss flags
		// are cleared.
		Play.Seconds(7.5f);
		Assert.False(boss.gameObject.activeSelf);
		Assert.True(scene.gameManager.getScore);
		Assert.False(om.uiController.GetBool("StopCounter"));
		Assert.True(scene.achievements.achievementList[44].unlocked);
		Assert.False(om.bossSpawned);
		Assert.False(om.bossObstacles);
		// Pickups again, once those from before the boss are back in their pool (within 2 s).
		Play.Seconds(2);
		Until(() => new[] { "Bonus", "Coin", "Buoy" }.Any(tag => GameObject.FindWithTag(tag) != null), 10);
	}

	// Cannons are still placed once the whale is past bossDistance (60).
	[Theory]
	[InlineData(4, "")]
	[InlineData(5, "A14U=True\n")]
	public void NoLevelBossAndCannonsOnWhenNotABossLevelOrItsObjectiveIsDone(int level, string extra)
	{
		GameScene scene = BossRun(Save(level, false, extra));
		bool canon = false;
		Until(() =>
		{
			// Cannons are counted only past x 80, beyond bossDistance.
			canon |= scene.player.playerPos > 80 && Last(scene.obstacleManager)?.name == "CanonRoot(Clone)";
			return scene.player.playerPos >= 120;
		}, 10);
		Assert.True(canon);
		Assert.Null(Object.FindObjectOfType<Boss_NoDanger>());
	}

	[Fact]
	public void BossAttackRunsTheFiveBossesInOrderThenEndsTheGame()
	{
		GameScene scene = Play.Game(Save(1, true));
		Play.Seconds(0.5f);
		// A boss attack hides the meter and the coin counter.
		Assert.False(scene.gameManager.Score.activeSelf);
		Assert.False(scene.gameManager.coins.activeSelf);
		List<string> titles = new List<string>();
		// Records each new boss title as it appears, tapping every 2 s, for up to 120 s.
		Until(() =>
		{
			if (titles.LastOrDefault() != scene.obstacleManager.bossTxt.text)
			{
				titles.Add(scene.obstacleManager.bossTxt.text);
			}
			return !scene.gameManager.endGame;
		}, 120, 2);
		// Five titles in order, the first end animation set, and the whale still alive.
		Assert.Equal(new[] { "pirate", "squid", "crab", "lightFish", "alien" }.Select(LocalizationText.GetText), titles);
		Assert.True(scene.gameManager.endgameController.GetBool("End1"));
		Assert.False(scene.gameManager.isDead);
	}

	[Fact]
	public void OlderManagerStartsEasyAndAlternatesSquidyAndPirateBoss()
	{
		GameScene scene = Play.Game(Save(1));
		ObstacleManagerV2 v2 = scene.obstacleManager;
		// The scene's manager is stopped, so only the older manager places obstacles.
		v2.spawnObstacle = false;
		ObstacleManager om = new GameObject("ObstacleManager").AddComponent<ObstacleManager>();
		om.minSpawnDistance = 60;
		om.maxSpawnDistance = 140;
		om.startDistance = 250;
		om.canonDistance = 5;
		om.bossDistance = 300;
		om.poolObstacleE = v2.poolObstacleE;
		om.poolObstacleM = v2.poolObstacleM;
		om.poolObstacleH = v2.poolObstacleH;
		om.poolCanon = v2.poolCanon;
		om.poolPickups = v2.poolPickups;
		// The scene's Squidy and PirateBoss, whose fights this manager starts itself.
		om.poolBoss = new GameObject("Bosses").AddComponent<PoolingSystem>();
		om.poolBoss.poolingItems = v2.poolBoss.poolingItems.Where(item => item.prefab.name == "Squidy" || item.prefab.name == "PirateBoss").Select(item => new PoolingItem { prefab = item.prefab }).ToArray();
		// Index 0 is Squidy and 1 is PirateBoss only because Where keeps the scene pool's order,
		// Squidy first there.
		om.poolBoss.poolingItems[0].prefab.GetComponent<Squidy>().autoStart = false;
		om.poolBoss.poolingItems[1].prefab.GetComponent<Boss_NoDanger>().autoStart = false;
		om.bossPanel = new GameObject("BossPanel");
		om.bossPicto = new GameObject("BossPicto", typeof(Image)).GetComponent<Image>();
		Play.Seconds(0.5f);
		GameObject first = Object.FindObjectOfType<ObstacleModule>().gameObject;
		Assert.Equal(new Vector3(250, 0, 0), first.transform.position);
		Assert.True(From(v2.poolObstacleE, first));
		Until(() => Object.FindObjectOfType<Boss>() != null, 10);
		Squidy squidy = Object.FindObjectOfType<Squidy>();
		// The boss panel is at 500 for the first fight and at 800 for the second.
		Assert.Equal(500, om.bossPanel.transform.position.x);
		Play.Seconds(2.1f);
		// Squidy's fight starts by 2.1 s after it appears, and the pirate's by 0.1 s after, with
		// the counter stopped.
		Assert.True(squidy.squidyAnimatorControler.GetBool("Start"));
		Until(() => !squidy.gameObject.activeSelf, 70);
		Until(() => Object.FindObjectOfType<Boss>() != null, 60);
		Boss_NoDanger pirate = Object.FindObjectOfType<Boss_NoDanger>();
		Assert.Equal(800, om.bossPanel.transform.position.x);
		Play.Seconds(0.1f);
		Assert.True(pirate.alienController.GetBool("Start"));
		Assert.True(v2.uiController.GetBool("StopCounter"));
	}
}
