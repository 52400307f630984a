/*
 * Checks rules a whole run depends on, in the game scene. Most tests start from save text built
 * with Play.Save, or from no save for a brand-new player. They run time or call one member
 * directly, then read scene fields or saved tags back with Play.Saved. RunTests.Put stages
 * collisions at the whale, and RunTests.Restart gives a second start on the same save folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Rules a run rests on: save tags, objective windows, achievements, the whale, pause, end of run.</summary>
public class RunRuleTests
{
	[Fact]
	public void NewSaveWritesEveryLoadedTagSoTheNextStartLoads()
	{
		GameScene s = Play.Game();
		Play.Seconds(0.05f);
		// The tag is passed as the failure message, so a failing run names the missing tag.
		foreach (string tag in new[] { "SaveRev", "Bestscore", "Coins", "CurrentHat", "Music", "GameCoinsScore", "CurrentMount", "FirstRun", "GlobalDistanceCounter", "GlobalFlyCounter", "PauseLeft", "Rater", "Icloud", "BossAttack" })
		{
			Assert.True(ES2.Exists("savefile.txt?tag=" + tag), tag);
		}
		Assert.True(Play.Saved<bool>("FirstRun"));
		Assert.False(s.gameManager.bestScoreMast.activeSelf);
		// Restart keeps the persistent data folder, so the second start reads what the first one
		// wrote; the saved FirstRun is true, so firstRun must load as true.
		s = RunTests.Restart();
		Play.Seconds(0.05f);
		Assert.True(s.gameManager.firstRun);
	}

	[Fact]
	public void FlightsAddToTheSavedFlyCounter()
	{
		GameScene s = Play.Game(Play.Save("GlobalFlyCounter=100"));
		Play.Seconds(4.3f);
		int flights = 0;
		// Taps every 20 steps (a third of a second) and counts each step where isFlying turns from
		// false to true, stopping at two flights or after 600 steps (10 s).
		for (int i = 0; i < 600 && flights < 2; i++)
		{
			bool flying = s.player.isFlying;
			if (i % 20 == 0)
			{
				Engine.Tap();
			}
			Engine.Step(1f / 60f);
			if (s.player.isFlying && !flying)
			{
				flights++;
			}
		}
		// A death ends the run, which writes the counter: the saved 100 plus the 2 flights gives
		// 102.
		RunTests.Put(s, "Untagged", true);
		Play.Seconds(0.05f);
		Assert.Equal(2, flights);
		Assert.Equal(102, Play.Saved<int>("GlobalFlyCounter"));
	}

	[Theory]
	[InlineData(10, 900, true, true)]
	[InlineData(10, 901, true, false)]
	[InlineData(10, 800, false, false)]
	[InlineData(18, 2000, true, true)]
	[InlineData(18, 1999, true, false)]
	[InlineData(25, 3500, true, true)]
	[InlineData(25, 3501, true, false)]
	public void DeathWindowObjectiveOnlyWhenDyingInside(int level, int distance, bool dead, bool unlocked)
	{
		GameScene s = Play.Game(Play.Save("Level=" + level));
		s.gameManager.distance = distance;
		s.gameManager.isDead = dead;
		Play.Seconds(1.1f);
		// A level's first objective sits at index 3*(level-1): level 10 gives 27, level 18 gives
		// 51, level 25 gives 72.
		Achievement a = s.achievements.achievementList[3 * (level - 1)];
		Assert.Equal(unlocked, a.unlocked);
		// The rows set the window edges: dying at 900 on level 10 unlocks and 901 does not, 2000
		// on level 18 unlocks and 1999 does not. Completion records the distance only when dead
		// and stays 0 otherwise.
		Assert.Equal(dead ? distance : 0, a.completion);
	}

	[Fact]
	public void LevelTwentyThreeAddsThisRunToSavedProgress()
	{
		// A68C seeds the saved completion of objective 68; 4500 plus this run's 600 gives 5100,
		// which must also unlock it.
		GameScene s = Play.Game(Play.Save("Level=23\nA68C=4500"));
		s.gameManager.distance = 600;
		Play.Seconds(1.1f);
		Assert.Equal(5100, s.achievements.achievementList[68].completion);
		Assert.True(s.achievements.achievementList[68].unlocked);
	}

	[Fact]
	public void UnlockOnAnotherLevelDoesNotCount()
	{
		GameScene s = Play.Game(Play.Save("Level=4\nA9U=True\nA10U=True"));
		Play.Seconds(0.05f);
		// The save is at level 4, whose objectives start at index 9 (3*(4-1)), so a report for
		// level 5's objective 12 must leave it at 0 and keep the level at 4.
		s.player.Achievement(5, 12);
		Assert.Equal(0, s.achievements.achievementList[12].completion);
		Assert.Equal(4, s.achievements.level);
	}

	[Fact]
	public void LevelThirtyStaysLastWhenItsThreeAreDone()
	{
		GameScene s = Play.Game(Play.Save("Level=30\nA87U=True\nA88U=True"));
		Play.Seconds(0.05f);
		// Objectives 87 and 88 are saved unlocked, so this call completes all three of level 30,
		// yet the level must stay 30.
		s.player.Achievement(30, 89);
		Assert.True(s.achievements.achievementList[89].unlocked);
		Assert.Equal(30, s.achievements.level);
	}

	[Fact]
	public void SaveWithoutLevelStartsAtOneAndLoadsBossUnlock()
	{
		// Without a Level tag the level is 1, the first current objective is list entry 0, and the
		// unlock of another level's objective (29) still loads.
		GameScene s = Play.Game(Play.Save("A29U=True"));
		Assert.Equal(1, s.achievements.level);
		Assert.True(s.achievements.achievementList[29].unlocked);
		Assert.Same(s.achievements.achievementList[0], s.achievements.currentAchievements[0]);
	}

	[Fact]
	public void ExtraLifeTakesOneHitAndTheSecondKills()
	{
		GameScene s = Play.Game(Play.Save("CurrentMount=Grumpy"));
		Play.Seconds(0.1f);
		// The first obstacle only spends the extra life; the second one kills.
		RunTests.Put(s, "Untagged", true);
		Play.Seconds(0.05f);
		Assert.False(s.gameManager.isDead);
		Assert.False(s.player.extraLife);
		RunTests.Put(s, "Untagged", true);
		Play.Seconds(0.05f);
		Assert.True(s.gameManager.isDead);
	}

	[Fact]
	public void DivesStopAtCapacityAndRefillAfterAFlight()
	{
		GameScene s = Play.Game(Play.Save());
		Rigidbody rb = s.player.GetComponent<Rigidbody>();
		Play.Seconds(4.3f);
		// The whale is stopped before each tap, so only a dive makes it fall fast.
		for (int i = 0; i < 4; i++)
		{
			rb.velocity = new Vector3(0, 0, 0);
			Engine.Tap();
			Play.Seconds(0.02f);
			// The first three taps must each dive (falling faster than 20 per second) and the
			// fourth must not, so capacity here is three.
			Assert.Equal(i < 3, rb.velocity.y < -20);
			Play.Seconds(0.3f);
		}
		// Waits up to 600 steps for a flight to begin, then up to 600 more for it to end; after
		// that one dive must work again.
		for (int i = 0; i < 600 && !s.player.isFlying; i++)
		{
			Engine.Step(1f / 60f);
		}
		for (int i = 0; i < 600 && s.player.isFlying; i++)
		{
			Engine.Step(1f / 60f);
		}
		rb.velocity = new Vector3(0, 0, 0);
		Engine.Tap();
		Play.Seconds(0.02f);
		Assert.True(rb.velocity.y < -20);
	}

	[Fact]
	public void TouchesCountLandingBonusBuoyAndCoin()
	{
		GameScene s = Play.Game(Play.Save());
		Play.Seconds(0.1f);
		// A land strip counts as a landing and must not kill; each of the four touches adds
		// exactly one to its counter.
		RunTests.Put(s, "Untagged", true, true);
		RunTests.Put(s, "Bonus");
		RunTests.Put(s, "Buoy");
		RunTests.Put(s, "Coin");
		Play.Seconds(0.05f);
		Assert.Equal(1, s.player.groundedCounter);
		Assert.Equal(1, s.player.bonusCounter);
		Assert.Equal(1, s.player.buoyCounter);
		Assert.Equal(1, s.gameManager.coinCounter);
		Assert.Equal("1", s.gameManager.coins.GetComponent<UnityEngine.UI.Text>().text);
		Assert.False(s.gameManager.isDead);
	}

	[Fact]
	public void SecondPauseWhileOpenKeepsTheTimeScaleToRestore()
	{
		GameScene s = Play.Game();
		Play.Seconds(5.2f);
		// The second pause arrives while the menu is already open; Resume must still give back the
		// 0.1 the tutorial had set at 5.2 s, not the 0 of the first pause.
		Engine.ApplicationPause(true);
		Engine.ApplicationPause(true);
		Assert.True(s.navigation.paused);
		s.navigation.Resume();
		Assert.Equal(0.1f, Time.timeScale);
	}

	[Theory]
	[InlineData(true, false, 0.5f)]
	[InlineData(false, false, 1f)]
	[InlineData(false, true, 0.5f)]
	public void MenuPauseSetsTimeOneOutsideMenuAfterFirstRun(bool firstRun, bool isMenu, float time)
	{
		// A null save is a first run. The first run keeps 0.5, a loaded save outside the menu sets
		// 1, and the menu keeps 0.5.
		GameScene s = Play.Game(firstRun ? null : Play.Save());
		Play.Seconds(0.05f);
		PauseNav button = s.gameManager.pause.GetComponent<PauseNav>();
		button.isMenu = isMenu;
		Time.timeScale = 0.5f;
		button.MenuPause();
		Assert.Equal(time, Time.timeScale);
	}

	[Theory]
	[InlineData(6, false, false)]
	[InlineData(7, false, true)]
	[InlineData(7, true, false)]
	public void RatingPromptOnceFromTheEighthRun(int rev, bool rater, bool shown)
	{
		// The rating popup shows only as a console line, so the output is captured.
		StringWriter log = new StringWriter();
		System.Console.SetOut(log);
		// The end of the run adds one to SaveRev. Starting from 7 (8 after this run) the prompt
		// shows and Rater is saved true; starting from 6 it does not show, nor when Rater is
		// already true.
		GameScene s = Play.Game(Play.Save("SaveRev=" + rev + "\nRater=" + rater));
		Play.Seconds(0.1f);
		RunTests.Put(s, "Untagged", true);
		Play.Seconds(2.1f);
		Assert.Equal(rev + 1, Play.Saved<int>("SaveRev"));
		Assert.Equal(rater || shown, Play.Saved<bool>("Rater"));
		Assert.Equal(shown, log.ToString().Contains("ShowRaterPopup"));
	}

	[Fact]
	public void BestScoreAndCoinBestKeptWhenNotBeaten()
	{
		GameScene s = Play.Game(Play.Save("Bestscore=1000\nGameCoinsScore=5"));
		Play.Seconds(0.1f);
		// One coin and a short run beat neither the saved 1000 m nor the 5 coins, so both values
		// stay and both best-score badges stay hidden.
		RunTests.Put(s, "Coin");
		Play.Seconds(0.05f);
		RunTests.Put(s, "Untagged", true);
		Play.Seconds(2.1f);
		Assert.Equal(1000, Play.Saved<int>("Bestscore"));
		Assert.Equal(5, Play.Saved<int>("GameCoinsScore"));
		Assert.False(s.gameManager.bestScore.activeSelf);
		Assert.False(s.gameManager.coinBestScore.activeSelf);
	}
}
