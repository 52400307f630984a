/*
 * Checks each job of a run on the game scene, from a start that loads the save and dresses the
 * whale, through speed, scoring, objectives and the end-of-run results, to the tutorial, pause,
 * online reports and music. Put and Restart are shared with the other test classes. Put places an
 * 8-unit box at the whale so a touch happens on the next step, and Restart starts the scene again
 * on the same save folder.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test per job of a run (JOBS.md 1 to 12), on the game scene.</summary>
public class RunTests
{
	// A collider at the whale: an obstacle (a land strip when land) or a pickup with that tag.
	internal static void Put(GameScene s, string tag, bool obstacle = false, bool land = false)
	{
		GameObject go = new GameObject(tag, typeof(BoxCollider));
		go.tag = tag;
		// A box 8 units on each side around the whale overlaps it at once, without the whale
		// having to move.
		go.GetComponent<BoxCollider>().size = new Vector3(8, 8, 8);
		go.transform.position = s.player.transform.position;
		if (obstacle)
		{
			// A module with isLand set is a landing strip and does not kill, as
			// TouchesCountLandingBonusBuoyAndCoin checks.
			go.AddComponent<ObstacleModule>().isLand = land;
		}
	}

	// A second start in the same save folder.
	internal static GameScene Restart()
	{
		string folder = Application.persistentDataPath;
		// The reset is followed by putting the old folder back, so the new start reads the files
		// the last one saved.
		Engine.Reset();
		Application.persistentDataPath = folder;
		return GameScene.Load();
	}

	[Fact]
	public void StartLoadsSaveDressesWhaleAndPlaysFourSecondsIn()
	{
		GameScene s = Play.Game(Play.Save("Bestscore=300\nCoins=50\nCurrentHat=Fez\nCurrentMount=Sharky\nMusic=False"));
		GameManager gm = s.gameManager;
		Play.Seconds(0.05f);
		// The hat clone is parented to the head bone, and its name starts with the saved hat's
		// name.
		Assert.Equal(gm.headBone, s.player.curHat.transform.parent);
		Assert.StartsWith("Fez", s.player.curHat.name);
		Assert.Equal("Sharky", gm.skinedRender.sharedMesh.name);
		Assert.Equal("Sharky", gm.whaleMat.GetTexture("_Diffuse").name);
		// The best-score mast is placed at x equal to the saved best score, 300.
		Assert.Equal(300, gm.bestScoreMast.transform.position.x);
		Assert.Equal("300 m", gm.scorePanel.text);
		Assert.Equal(50, gm.globalCoinCounter);
		Assert.False(gm.musicSource.enabled);
		// gameStarted turns true between 3.85 s and 4.25 s after the start.
		Play.Seconds(3.8f);
		Assert.False(gm.gameStarted);
		Play.Seconds(0.4f);
		Assert.True(gm.gameStarted);
	}

	[Theory]
	[InlineData("Bulky", 3, false)]
	[InlineData("Sharky", 5, false)]
	[InlineData("Grumpy", 3, true)]
	[InlineData("Daisy", 5, true)]
	public void MountGivesItsPerks(string mount, int dives, bool extraLife)
	{
		GameScene s = Play.Game(Play.Save("CurrentMount=" + mount));
		Play.Seconds(0.05f);
		// Per the rows: Bulky and Grumpy dive 3 times, Sharky and Daisy 5, and only Grumpy and
		// Daisy give an extra life.
		Assert.Equal(dives, s.player.divecapacity);
		Assert.Equal(extraLife, s.player.extraLife);
	}

	[Fact]
	public void WhaleSpeedsUpAlongXAndDiesOnAnObstacle()
	{
		GameScene s = Play.Game(Play.Save());
		Play.Seconds(4.5f);
		float x = s.player.transform.position.x, speed = s.player.curSpeed;
		Play.Seconds(1);
		// Between 29 and 32 units in one second, and the speed must still be rising.
		Assert.InRange(s.player.transform.position.x - x, 29, 32);
		Assert.True(s.player.curSpeed > speed);
		Put(s, "Untagged", true);
		Play.Seconds(0.05f);
		Assert.True(s.gameManager.isDead);
		// Death must also clear gameStarted.
		Assert.False(s.gameManager.gameStarted);
	}

	[Fact]
	public void MeterShowsWholeMetresOnlyWhileScoring()
	{
		GameScene s = Play.Game(Play.Save());
		Text meter = s.gameManager.Score.GetComponent<Text>();
		Play.Seconds(4);
		Assert.Equal("0 m", meter.text);
		Play.Seconds(2);
		string before = meter.text;
		// Steps frame by frame until the text changes, so the expected value is read in the same
		// frame the meter was updated: whole metres of playerPos minus finalDistance.
		while (meter.text == before)
		{
			Engine.Step(1f / 60f);
		}
		Assert.Equal(Mathf.FloorToInt(s.player.playerPos - s.obstacleManager.finalDistance) + " m", meter.text);
	}

	[Fact]
	public void EndOfRunShowsAndSavesResults()
	{
		GameScene s = Play.Game(Play.Save("Coins=10\nGlobalDistanceCounter=1000"));
		GameManager gm = s.gameManager;
		Play.Seconds(6);
		Put(s, "Coin");
		Play.Seconds(0.05f);
		Put(s, "Untagged", true);
		// After 2.2 s the results are shown and saved: coins 10 + 1 = 11, distance 1000 + d, the
		// first best score d, and SaveRev moved from 0 to 1.
		Play.Seconds(2.2f);
		int d = gm.distance;
		Assert.True(d > 50);
		Assert.Equal(d + " m", gm.finalScoreObj.GetComponent<Text>().text);
		Assert.Equal("1", gm.finalCoinsObj.GetComponent<Text>().text);
		Assert.Equal("11", gm.totalCoins.text);
		Assert.Equal(11, Play.Saved<int>("Coins"));
		Assert.Equal(1, Play.Saved<int>("GameCoinsScore"));
		Assert.Equal(d, Play.Saved<int>("Bestscore"));
		Assert.Equal(1000 + d, Play.Saved<int>("GlobalDistanceCounter"));
		Assert.Equal(1, Play.Saved<int>("SaveRev"));
		Assert.True(ES2.Exists("savefile.txt?tag=tod"));
		Assert.True(gm.bestScore.activeSelf);
		Assert.True(gm.coinBestScore.activeSelf);
	}

	[Fact]
	public void DistanceObjectiveChecksEveryThreeSeconds()
	{
		// Objective 33 (level 12) must take the saved best score, 40, as its goal and unlock
		// between 6.9 s and 7.1 s.
		GameScene s = Play.Game(Play.Save("Level=12\nBestscore=40"));
		Play.Seconds(6.9f);
		Assert.False(s.achievements.achievementList[33].unlocked);
		Play.Seconds(0.2f);
		Assert.True(s.achievements.achievementList[33].unlocked);
		Assert.Equal(40, s.achievements.achievementList[33].goal);
	}

	[Fact]
	public void MountObjectiveCountsAboutSevenSecondsIn()
	{
		// Objective 57 (level 20) with Grumpy mounted unlocks between 7 s and 7.2 s.
		GameScene s = Play.Game(Play.Save("Level=20\nCurrentMount=Grumpy"));
		Play.Seconds(7);
		Assert.False(s.achievements.achievementList[57].unlocked);
		Play.Seconds(0.2f);
		Assert.True(s.achievements.achievementList[57].unlocked);
	}

	// Level 9: the hat objective about 7 s in, then the pelican scared off, the third of the level.
	[Fact]
	public void EachObjectiveShowsThePopupAndTheThirdMovesToNextLevelSavedAndLoadedNextStart()
	{
		// Objective 25 is the hat objective and 24 the pelican one, seeded at 2; 26 is already
		// unlocked, so the pelican completes the level.
		GameScene s = Play.Game(Play.Save("Level=9\nCurrentHat=Fisherman\nA24C=2\nA26U=True"));
		Animator popup = s.achievements.objectivePopup;
		Play.Seconds(7.2f);
		Assert.True(s.achievements.achievementList[25].unlocked);
		Assert.True(popup.GetBool("Show"));
		Play.Seconds(2);
		// The popup's Show flag must drop again within 2 s.
		Assert.False(popup.GetBool("Show"));
		// Places a pelican 20 ahead of the whale.
		CreatureTests.PelicanAt(s.player.playerPos + 20, 8);
		Play.Seconds(0.2f);
		Assert.True(popup.GetBool("Show"));
		Assert.Equal(10, s.achievements.level);
		Assert.Equal(10, Play.Saved<int>("Level"));
		Put(s, "Untagged", true);
		// The death and the 1.1 s that follow let the end of run save before the restart.
		Play.Seconds(1.1f);
		s = Restart();
		Assert.Equal(10, s.achievements.level);
		Assert.True(s.achievements.achievementList[24].unlocked);
		Assert.Equal(3, s.achievements.achievementList[24].completion);
	}

	[Fact]
	public void TutorialRunsSlowUntilItsContinueButton()
	{
		GameScene s = Play.Game();
		Play.Seconds(5.2f);
		Assert.Equal(0.1f, Time.timeScale);
		Assert.False(s.obstacleManager.spawnObstacle);
		Assert.True(s.gameManager.tutoObj.activeSelf);
		// TutoEnd must restore time scale 1, turn spawning on, hide the tutorial, clear tuto and
		// save FirstRun as false.
		s.stopTuto.TutoEnd();
		Assert.Equal(1, Time.timeScale);
		Assert.True(s.obstacleManager.spawnObstacle);
		Assert.False(s.gameManager.tutoObj.activeSelf);
		Assert.False(s.player.tuto);
		Assert.False(Play.Saved<bool>("FirstRun"));
	}

	[Fact]
	public void AppPauseOpensMenuAndResumeRestores()
	{
		// The pause button sits left on a new save, and where a loaded save says.
		GameScene s = Play.Game();
		Play.Seconds(1);
		Assert.Equal(-533, s.gameManager.pause.GetComponent<RectTransform>().localPosition.x);
		s = Play.Game(Play.Save("PauseLeft=False"));
		Navigation nav = s.navigation;
		Play.Seconds(1);
		// A new save puts the button at x -533 (left), and PauseLeft=False at 523.
		Assert.Equal(523, s.gameManager.pause.GetComponent<RectTransform>().localPosition.x);
		Engine.ApplicationPause(true);
		Assert.True(nav.pauseMenu.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.True(AudioListener.pause);
		nav.Resume();
		Assert.False(nav.pauseMenu.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.False(AudioListener.pause);
		PauseNav button = s.gameManager.pause.GetComponent<PauseNav>();
		// Each call flips nav.pauseCounter.
		button.PauseCounter();
		Assert.True(nav.pauseCounter);
		button.PauseCounter();
		Assert.False(nav.pauseCounter);
	}

	[Fact]
	public void OnlineReportsBeatenBossesDistanceTiersAndSignIn()
	{
		StringWriter log = new StringWriter();
		// The online calls show only as console lines, so the output is captured.
		System.Console.SetOut(log);
		// Objective 14 unlocked reports boss 1 and not boss 2; 60000 passes the 50K tier but not
		// 100K; the best score 80 goes to the leaderboard.
		GameScene s = Play.Game(Play.Save("A14U=True\nGlobalDistanceCounter=60000\nBestscore=80"));
		Play.Seconds(5.3f);
		s.gameManager.PlayStoreLogin();
		string text = log.ToString();
		Assert.Contains("PlayGamesPlatform.Activate()", text);
		Assert.Contains("ReportProgress(ACHIEVEMENT_BOSS_1_ID, 100)", text);
		Assert.DoesNotContain("BOSS_2", text);
		Assert.Contains("ReportProgress(ACHIEVEMENT_DISTANCE_50K_ID, 100)", text);
		Assert.DoesNotContain("100K", text);
		Assert.Contains("ReportScore(80, LEADERBOARD_BEST_DISTANCE_ID)", text);
		Assert.Contains("Social.localUser.Authenticate()", text);
	}

	// Level 5's boss, the PirateBoss, comes at once and leaves 6 s later.
	[Fact]
	public void MusicFadesInSwapsForTheBossAndBackAndFadesOutOnDeath()
	{
		GameScene s = Play.Game(SpawnTests.Save(5));
		s.obstacleManager.spawnObstacle = false;
		// Spawning off and a boss distance of 30 make the boss come soon, with nothing else on the
		// way.
		s.obstacleManager.bossDistance = 30;
		AudioSource music = s.gameManager.musicSource;
		Play.Seconds(0.5f);
		// Fade in: volume is between 0.1 and 0.4 after 0.5 s and full by 2.5 s.
		Assert.InRange(music.volume, 0.1f, 0.4f);
		Assert.True(music.isPlaying);
		Play.Seconds(2);
		Assert.Equal(1, music.volume);
		SpawnTests.Until(() => Object.FindObjectOfType<Boss_NoDanger>() != null, 10);
		GameObject boss = Object.FindObjectOfType<Boss_NoDanger>().gameObject;
		Play.Seconds(2.5f);
		// 2.5 s after the boss appears the clip is bossMusic at full volume, and 2.5 s after it
		// leaves it is gameMusic again.
		Assert.Equal(s.gameManager.bossMusic, music.clip);
		Assert.Equal(1, music.volume);
		SpawnTests.Until(() => !boss.activeSelf, 10);
		Play.Seconds(2.5f);
		Assert.Equal(s.gameManager.gameMusic, music.clip);
		Assert.Equal(1, music.volume);
		Put(s, "Untagged", true);
		Play.Seconds(2.5f);
		// Death fades the music to 0 within 2.5 s.
		Assert.Equal(0, music.volume);
	}
}
