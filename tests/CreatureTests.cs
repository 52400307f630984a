/*
 * Checks creature behaviour by starting the game at a saved level through LevelScene.Level, or in
 * a bare Play.Fresh scene. Each test then steps time with Play.Seconds and reads Animator bools,
 * positions, rigidbody state, one-shot sounds and achievement completion counts.
 */
using UnityEngine;
using Xunit;

// Pelicans, their spawner, seagulls and fish: in the game scene at a saved level, or a small scene of their own.
public class CreatureTests
{
	/// <summary>
	/// Takes a SimplePelican copy from the pool on the object tagged "10". Every caller here first
	/// loads a level scene, which holds that object.
	/// </summary>
	internal static Pelican PelicanAt(float x, float y)
	{
		return GameObject.FindWithTag("10").GetComponent<PoolingSystem>().InstantiateAPS("SimplePelican", new Vector3(x, y, 0), Quaternion.identity).GetComponent<Pelican>();
	}

	[Fact]
	public void PelicanFliesOffOnceWhenWhaleComesNearAndSplashes()
	{
		GameScene scene = LevelScene.Level(9);
		Pelican pelican = PelicanAt(30, 8);
		Play.Seconds(0.2f);
		Assert.True(pelican.GetComponent<Animator>().GetBool("Fly"));
		Assert.True(pelican.featherFx.activeSelf);
		pelican.PlayFX();
		Vector3 at = pelican.transform.position;
		Assert.Equal(new Vector3(at.x, at.y, at.z - 2), Object.FindObjectOfType<Fx_Autodestruct>().transform.position);
		Play.Seconds(0.5f);
		// After half a second the pelican is behind x 29 and above its start height of 8, so it
		// flew back and up.
		Assert.True(pelican.transform.position.x < 29 && pelican.transform.position.y > 8);
		Assert.Equal(1, scene.achievements.achievementList[24].completion);
	}

	/// <summary>
	/// Each row pairs a level with the achievement index that holds its objective. At level 21 only
	/// a hit while flying counts.
	/// </summary>
	[Theory]
	[InlineData(16, 46, false, 1)]
	[InlineData(21, 61, false, 0)]
	[InlineData(21, 61, true, 1)]
	[InlineData(26, 77, false, 1)]
	[InlineData(28, 83, true, 1)]
	public void PelicanHitFloatsPushesWhaleBackAndCountsLevelObjective(int level, int index, bool flying, int count)
	{
		GameScene scene = LevelScene.Level(level);
		Rigidbody whale = scene.player.GetComponent<Rigidbody>();
		// A flying whale rises and is pushed down; a swimming one sinks and is pushed up.
		whale.transform.position = new Vector3(0, flying ? 10 : -1, 0);
		whale.velocity = new Vector3(0, flying ? 5 : -5, 0);
		Pelican pelican = PelicanAt(0, whale.transform.position.y);
		Play.Seconds(0.05f);
		Assert.True(pelican.floaterScript.enabled);
		Assert.False(pelican.rb[0].isKinematic);
		// A negative y velocity after the hit means the whale was pushed down, which is expected
		// only when flying.
		Assert.Equal(flying, whale.velocity.y < 0);
		Assert.Equal(count, scene.achievements.achievementList[index].completion);
	}

	[Fact]
	public void ReusedPelicanTakesOffFromStandingStartToItsNewSpeed()
	{
		LevelScene.Level(1);
		Pelican pelican = PelicanAt(30, 8);
		Play.Seconds(1.5f);
		pelican.gameObject.DestroyAPS();
		// Same shows the pool handed back the very same object, so its reuse path runs. The loop
		// then waits at most 20 steps of 0.05 seconds for Fly.
		Assert.Same(pelican, PelicanAt(30, 8));
		for (int i = 0; i < 20 && !pelican.GetComponent<Animator>().GetBool("Fly"); i++)
		{
			Play.Seconds(0.05f);
		}
		Play.Seconds(0.1f);
		// Moving at most 0.3 in the first 0.1 second after takeoff shows a start from rest.
		Assert.InRange(30 - pelican.transform.position.x, 0, 0.3f);
		Play.Seconds(2.7f);
		float x = pelican.transform.position.x;
		Play.Seconds(0.5f);
		// Over 0.5 seconds at full speed it should cover desiredSpeed / 2; for example, 5 units
		// for a desiredSpeed of 10.
		Assert.Equal(pelican.desiredSpeed / 2, x - pelican.transform.position.x, 1);
	}

	[Fact]
	public void PelicanSpawnerPlacesPooledPelicanWithItsRock()
	{
		GameScene scene = LevelScene.Level(1);
		scene.obstacleManager.poolObstacleE.InstantiateAPS("Rock_Pelican", new Vector3(500, 0, 0), Quaternion.identity);
		Play.Seconds(0.1f);
		// The pelican is expected 20 units behind the rock at x 500.
		Assert.Equal(new Vector3(480, 0, 0), Object.FindObjectOfType<Pelican>().transform.position);
	}

	[Theory]
	[InlineData(14, 41, 1)]
	[InlineData(25, 74, 1)]
	[InlineData(24, 74, 0)]
	public void SeagullFliesAndOnHitFallsCriesAndCountsLevelObjective(int level, int index, int count)
	{
		GameScene scene = LevelScene.Level(level);
		SimpleSeagull gull = scene.backGroundManager.birdsLayer.InstantiateAPS("SimpleSeagull", new Vector3(0, 100, 0), Quaternion.identity).GetComponent<SimpleSeagull>();
		Play.Seconds(0.5f);
		Assert.True(gull.transform.position.x > 4);
		gull.transform.position = scene.player.transform.position;
		Play.Seconds(0.5f);
		Assert.False(gull.rb.isKinematic);
		Assert.False(gull.seagullVisual.GetComponent<Animator>().enabled);
		Assert.Same(gull.soundClip, gull.soundSource.lastOneShot);
		Assert.Equal(count, scene.achievements.achievementList[index].completion);
	}

	[Fact]
	public void FishEscapesWhaleAndSwimsHomeAndBoidsGo()
	{
		Play.Fresh();
		GameObject fish = new GameObject("Fish", typeof(BoxCollider), typeof(Fish));
		Animator boids = new GameObject("Boids", typeof(BoxCollider), typeof(Animator), typeof(FishBoids_Anim)).GetComponent<Animator>();
		boids.GetComponent<FishBoids_Anim>().fishController = boids;
		GameObject whale = new GameObject("Whale", typeof(BoxCollider));
		whale.tag = "1";
		Play.Seconds(0.05f);
		Assert.True(boids.GetBool("Go"));
		// The whale first overlapped the fish at the origin. After it leaves, the fish is expected
		// below -5 within half a second and back at the origin two seconds later.
		whale.transform.position = new Vector3(0, 500, 0);
		Play.Seconds(0.5f);
		Assert.True(fish.transform.position.y < -5);
		Play.Seconds(2);
		Assert.Equal(new Vector3(), fish.transform.position);
	}

	[Fact]
	public void FishBoatShowsFirstOrThirdVisualOneTimeInTen()
	{
		Play.Fresh();
		GameObject boat = new GameObject("FishBoat");
		// The boat is inactive when the script is added, so its visuals are assigned before the
		// first enable.
		boat.SetActive(false);
		FishBoat_Variations boatVisuals = boat.AddComponent<FishBoat_Variations>();
		GameObject[] visuals = { boatVisuals.visual1 = new GameObject("V1"), boatVisuals.visual2 = new GameObject("V2"), boatVisuals.visual3 = new GameObject("V3") };
		int[] shown = new int[3];
		for (int i = 0; i < 300; i++)
		{
			boat.SetActive(true);
			Assert.False(visuals[0].activeSelf && visuals[2].activeSelf);
			for (int v = 0; v < 3; v++)
			{
				shown[v] += visuals[v].activeSelf ? 1 : 0;
			}
			boat.SetActive(false);
		}
		// One time in ten over 300 enables is about 30, so the first and third visuals must each
		// show 15 to 50 times, never both at once.
		Assert.InRange(shown[0], 15, 50);
		Assert.Equal(0, shown[1]);
		Assert.InRange(shown[2], 15, 50);
	}
}

// The game scene started from a save at a level, its run not yet under way (the countdown lasts 4 s).
static class LevelScene
{
	public static GameScene Level(int level)
	{
		return Play.Game(Play.Save("Level=" + level));
	}
}
