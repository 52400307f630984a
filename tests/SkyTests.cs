/*
 * Checks TimeOfDay in the game scene, where tOD is the sky phase in degrees split into five
 * 72-degree segments. Tests set tOD or a saved phase, run time, and compare the fog, camera
 * background and water colours, the sun rotation and the night, rain and rainbow objects with what
 * that phase gives. Sky starts a loaded save and lets it settle for 0.2 s, and Near compares
 * colours to three decimals, ignoring alpha.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>TimeOfDay in the game scene: segments, saved phase, rain, rainbow, shooting stars, objectives 18 and 38.</summary>
public class SkyTests
{
	static GameScene Sky(string extra = "")
	{
		GameScene s = Play.Game(Play.Save(extra));
		Play.Seconds(0.2f);
		return s;
	}

	static void Near(Color a, Color b)
	{
		Assert.Equal(a.r, b.r, 3);
		Assert.Equal(a.g, b.g, 3);
		Assert.Equal(a.b, b.b, 3);
	}

	// The sky keeps its pace at any frame rate.
	[Theory]
	[InlineData(60)]
	[InlineData(30)]
	public void DayTurnsToNightWithSunMoonAndStars(int fps)
	{
		TimeOfDay tod = Play.Game(Play.Save()).timeOfDay;
		// 13 s must put the phase between 72 and 90 at both frame rates, and the sun's z angle
		// must be 360 minus the phase.
		Play.Seconds(13, fps);
		Assert.InRange(tod.tOD, 72f, 90f);
		Assert.Equal(360 - tod.tOD, tod.sunRot.transform.localEulerAngles.z, 2);
		Assert.True(tod.moon.activeSelf);
		Assert.True(tod.stars.activeSelf);
		Assert.True(tod.starsMaterial.GetFloat("_Alpha") > 0);
	}

	[Theory]
	[InlineData(36f, 0, 1, 0)]
	[InlineData(108f, 1, 2, 1)]
	[InlineData(180f, -1, -1, 2)]
	[InlineData(252f, 2, 3, 3)]
	[InlineData(324f, 3, 0, 4)]
	public void ColoursBlendThroughTheFiveSegments(float at, int from, int to, int segment)
	{
		TimeOfDay tod = Sky().timeOfDay;
		tod.tOD = at;
		Color fog = RenderSettings.fogColor;
		Color water = tod.waterMaterial.GetColor("_Top_Color");
		Play.Seconds(0.2f);
		// t is the fraction through the segment: 108/72 - 1 = 0.5, halfway from colour 1 to colour
		// 2.
		float t = tod.tOD / 72f - segment;
		// A from of -1 marks the segment at 180 as one where the colours are not blended, so the
		// values read before the step are expected again.
		if (from >= 0)
		{
			fog = Color.Lerp(tod.timeOfDay[from], tod.timeOfDay[to], t);
			water = Color.Lerp(tod.waterColor[from], tod.waterColor[to], t);
		}
		Near(fog, RenderSettings.fogColor);
		Near(fog, tod.mainCamera.GetComponent<Camera>().backgroundColor);
		Near(water, tod.waterMaterial.GetColor("_Top_Color"));
	}

	[Theory]
	[InlineData(30, 0, 1)]
	[InlineData(100, 72, 2)]
	[InlineData(150, 144, 2)]
	[InlineData(250, 216, 2)]
	[InlineData(300, 288, 0)]
	public void SavedPhaseRestartsAtItsSegmentStart(int saved, float start, int fog)
	{
		TimeOfDay tod = Play.Game(Play.Save("tod=" + saved)).timeOfDay;
		Play.Seconds(0.05f);
		// The saved phase drops to the start of its segment: 30 becomes 0, 100 becomes 72 and 250
		// becomes 216.
		Assert.Equal(start, tod.tOD);
		Near(tod.timeOfDay[fog], RenderSettings.fogColor);
		// The modulo turns a start of 0 into 0 rather than 360.
		Assert.Equal((360 - start) % 360, tod.sunRot.transform.localEulerAngles.z, 2);
	}

	[Fact]
	public void NewSaveStartsTheDayAtZero()
	{
		TimeOfDay tod = Play.Game().timeOfDay;
		// Even when set to 200, a new save's phase must read 0 after the first step.
		tod.tOD = 200;
		Play.Seconds(0.05f);
		Assert.Equal(0f, tod.tOD);
	}

	// Seed 3 makes the next roll a 2 (rain), seed 0 does not; a scene may have no storm flash.
	[Theory]
	[InlineData(3, true, true)]
	[InlineData(0, false, true)]
	[InlineData(3, true, false)]
	public void RollOfTwoInSevenStartsRainWithThunder(int seed, bool rains, bool flash)
	{
		GameScene s = Play.Game(Play.Save());
		TimeOfDay tod = s.timeOfDay;
		Animator storm = tod.stormFlashObj.GetComponent<Animator>();
		if (!flash)
		{
			tod.stormFlashObj = null;
		}
		Play.Seconds(0.2f);
		UnityEngine.Random.InitState(seed);
		// 72.5 is just past the segment boundary, so a roll is made on the next step.
		tod.tOD = 72.5f;
		Play.Seconds(0.2f);
		// Rain is signalled at once by the whale's emoji at index 3; sound, particles and a
		// thunder clip from thunderSound are checked 14 s later.
		Assert.Equal(rains, s.player.emoji.emojis[3].activeSelf);
		Play.Seconds(14);
		Assert.Equal(rains, tod.rainSource.isPlaying);
		Assert.Equal(rains, tod.rainFx.isPlaying);
		Assert.Equal(rains, Array.IndexOf(tod.thunderSound, tod.thunderSource.lastOneShot) >= 0);
		Assert.Equal(rains && flash, storm.GetBool("Storm"));
	}

	// The sky is held in one segment while the shower (30-44 s) runs out.
	[Theory]
	[InlineData(300f, true)]
	[InlineData(100f, false)]
	public void ShowerEndsWithRainbowByDayAndCountsObjective18(float hold, bool rainbow)
	{
		GameScene s = Sky("Level=7\nA18C=1\n");
		TimeOfDay tod = s.timeOfDay;
		UnityEngine.Random.InitState(3);
		tod.tOD = 72.5f;
		Play.Seconds(1);
		Assert.True(tod.rainSource.isPlaying);
		for (int i = 0; i < 45; i++)
		{
			// The phase is set again before each of the 45 seconds; at the end, 300 must give a
			// rainbow and 100 none, and both must unlock objective 18, seeded at 1.
			tod.tOD = hold;
			Play.Seconds(1);
		}
		Assert.Equal(rainbow, tod.rainbow.activeSelf);
		Assert.True(s.achievements.achievementList[18].unlocked);
	}

	[Fact]
	public void ShootingStarShowsAtNightOnly()
	{
		TimeOfDay tod = Sky().timeOfDay;
		tod.tOD = 100;
		Play.Seconds(0.2f);
		Assert.False(tod.shootingStar.activeSelf);
		// At 100 the shooting star stays hidden; at 145 it shows.
		tod.tOD = 145;
		Play.Seconds(0.2f);
		Assert.True(tod.shootingStar.activeSelf);
	}

	[Fact]
	public void Objective38CountsSkyDegreesOnLevel13()
	{
		GameScene s = Play.Game(Play.Save("Level=13\n"));
		// 12 degrees of sky (2 s) instead of the scene's whole day.
		s.achievements.achievementList[38].goal = 12;
		// The 12 degrees must not be reached at 1.5 s and must be reached by 2.5 s, which also
		// shows the objective popup.
		Play.Seconds(1.5f);
		Assert.False(s.achievements.achievementList[38].unlocked);
		Play.Seconds(1);
		Assert.True(s.achievements.achievementList[38].unlocked);
		Assert.True(s.achievements.objectivePopup.GetBool("Show"));
	}
}
