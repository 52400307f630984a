/*
 * Checks each boss's run from start to exit. BossLevel starts the game from SpawnTests.Save for a
 * level, with obstacle spawning off and bossDistance 30; the tests then poll with SpawnTests.Until
 * or step time with Play.Seconds. They read the bosses' Animator bools, the score and counter
 * flags, and the saved unlock keys and achievements.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Bosses: Squidy, Boss_Alien, Boss_Catch, Boss_NoDanger and Squidy's minions.</summary>
public class BossTests
{
	// A level's boss run, with no obstacles for the whale to die on.
	static GameScene BossLevel(int level, bool bossAttack = false)
	{
		GameScene scene = Play.Game(SpawnTests.Save(level, bossAttack));
		scene.obstacleManager.spawnObstacle = false;
		scene.obstacleManager.bossDistance = 30;
		return scene;
	}

	[Fact]
	public void SquidyAttacksWithMinionsThenSavesItsUnlockAndGoesBackToThePool()
	{
		GameScene scene = BossLevel(10);
		SpawnTests.Until(() => Object.FindObjectOfType<Squidy>() != null, 10);
		GameObject squidy = Object.FindObjectOfType<Squidy>().gameObject;
		// Score counting is off while Squidy is out and is back on once it has gone.
		Assert.False(scene.gameManager.getScore);
		SpawnTests.Until(() => Object.FindObjectOfType<Squidy_Minions>() != null, 20);
		// The minion is expected ahead of the whale, past the player's playerPos on x.
		Assert.True(Object.FindObjectOfType<Squidy_Minions>().transform.position.x > scene.player.playerPos);
		SpawnTests.Until(() => !squidy.activeSelf, 70);
		// Both unlock checks here pair a saved key A{n}U with achievementList[n]: 29 here, 89 for
		// the alien.
		Assert.True(Play.Saved<bool>("A29U"));
		Assert.True(scene.achievements.achievementList[29].unlocked);
		Assert.True(scene.gameManager.getScore);
		Assert.False(scene.obstacleManager.uiController.GetBool("StopCounter"));
	}

	[Fact]
	public void AlienLosesItsPvToTheWhalesHitsThenSavesItsUnlock()
	{
		GameScene scene = BossLevel(30);
		bool canvas = false;
		SpawnTests.Until(() =>
		{
			// The boss PV canvas shows only during the fight and is off again at the end, so its
			// state is gathered on every poll.
			canvas |= scene.gameManager.bossPVCanva.activeSelf;
			// ?. covers polls before the alien exists, and == true turns the resulting null into
			// false.
			return Object.FindObjectOfType<Boss_Alien>()?.alienController.GetBool("Exit") == true;
		}, 60, 4);
		Boss_Alien alien = Object.FindObjectOfType<Boss_Alien>();
		Assert.True(canvas);
		Assert.Equal(0, alien.pv);
		Assert.All(scene.gameManager.bossPV, heart => Assert.False(heart.gameObject.activeSelf));
		SpawnTests.Until(() => !alien.gameObject.activeSelf, 10);
		Assert.False(scene.gameManager.bossPVCanva.activeSelf);
		Assert.True(Play.Saved<bool>("A89U"));
		Assert.True(scene.achievements.achievementList[89].unlocked);
		Assert.True(scene.gameManager.getScore);
		Assert.False(scene.obstacleManager.bossObstacles);
		Assert.Null(Object.FindObjectOfType<Boss_Alien>());
	}

	// In boss attack mode on level 30 the first boss, the PirateBoss, is a Boss_NoDanger: it hands on and counts nothing.
	[Fact]
	public void NoDangerBossLeavesOnTimeAndHandsOnCountingNothingInBossAttack()
	{
		GameScene scene = BossLevel(30, true);
		SpawnTests.Until(() => Object.FindObjectOfType<Boss_NoDanger>() != null, 1);
		Boss_NoDanger boss = Object.FindObjectOfType<Boss_NoDanger>();
		Assert.True(boss.alienController.GetBool("Start"));
		Assert.True(scene.obstacleManager.uiController.GetBool("StopCounter"));
		Play.Seconds(5.8f);
		Assert.False(boss.alienController.GetBool("Exit"));
		Play.Seconds(0.7f);
		// Exit is expected between 5.8 and 6.5 seconds after the boss was found.
		Assert.True(boss.alienController.GetBool("Exit"));
		Assert.NotNull(Object.FindObjectOfType<Squidy>());
		Play.Seconds(1);
		Assert.False(boss.gameObject.activeSelf);
		// The alien's achievement 89 keeps completion 0, so this boss counted nothing.
		Assert.Equal(0, scene.achievements.achievementList[89].completion);
		Assert.False(scene.obstacleManager.uiController.GetBool("StopCounter"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void CatchBossStopsTheMeterAndLeavesOnTime(bool bossAttack)
	{
		GameScene scene = BossLevel(1, bossAttack);
		Play.Seconds(4.5f);
		GameObject obj = new GameObject("Catch", typeof(Animator), typeof(Boss_Catch));
		Boss_Catch boss = obj.GetComponent<Boss_Catch>();
		// The boss is built by hand, with autoStart and its Animator set before any frame runs, so
		// it starts itself.
		boss.autoStart = true;
		boss.alienController = obj.GetComponent<Animator>();
		Play.Seconds(0.1f);
		Assert.True(boss.alienController.GetBool("Start"));
		Assert.False(scene.gameManager.getScore);
		Play.Seconds(3.3f);
		Assert.False(boss.alienController.GetBool("Exit"));
		Play.Seconds(0.3f);
		// Cumulative times put Exit between 3.4 and 3.7 seconds after the boss was made, and
		// BossDead by 4.3.
		Assert.True(boss.alienController.GetBool("Exit"));
		// In boss attack mode the PirateBoss has left and handed on to Squidy; the Catch hands on to Craby.
		Assert.Equal(bossAttack, Object.FindObjectOfType<Boss_NoDanger>() != null);
		Play.Seconds(0.6f);
		Assert.True(boss.alienController.GetBool("BossDead"));
	}

	[Theory]
	[InlineData("Squid", true)]
	[InlineData("Untagged", false)]
	public void MinionIsSlappedOnlyByASquid(string tag, bool slapped)
	{
		Play.Fresh();
		GameObject obj = new GameObject("Minion", typeof(Animator), typeof(AudioSource), typeof(Squidy_Minions), typeof(BoxCollider));
		Squidy_Minions minion = obj.GetComponent<Squidy_Minions>();
		minion.minionController = obj.GetComponent<Animator>();
		minion.slap = new AudioClip();
		GameObject other = new GameObject("Tentacle", typeof(BoxCollider));
		other.tag = tag;
		// A default BoxCollider is one unit wide, so 50 units off there is no overlap. Moving onto
		// the minion makes the overlap begin on a later step, which the trigger sweep reports as
		// an enter.
		other.transform.position = new Vector3(50, 0, 0);
		Play.Seconds(0.1f);
		other.transform.position = new Vector3(0, 0, 0);
		Play.Seconds(0.1f);
		Assert.Equal(slapped, minion.minionController.GetBool("Hitted"));
		// An untagged collider plays no one-shot, so lastOneShot stays null.
		Assert.Equal(slapped ? minion.slap : null, obj.GetComponent<AudioSource>().lastOneShot);
	}
}
