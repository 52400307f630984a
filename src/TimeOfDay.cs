/*
 * Runs a looping day-night cycle. A phase tOD, in degrees, advances on a fixed timer, rotates the
 * sun, and blends fog, camera background and many material colors between keyframe entries of the
 * color arrays. Start caches shader property IDs and components, restores a saved phase snapped to
 * the start of its 72-degree segment, and schedules TOD with InvokeRepeating. TOD splits the 0–360
 * cycle into five 72-degree segments: four of them lerp colors, while the 144–216 one holds the
 * colors and starts a shooting star. Between 72 and 288 it rolls Rain whenever the shared
 * ckeckForRain flag is open; Rain may start rain, Thunder, a rainbow and achievement progress, and
 * CheckRain reopens the flag later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Most color arrays are read at indices 0 to 3, while sunColor, moonColor, moonShaftColor and
/// WindowsColor are read only at 0 and 1. Inspector arrays shorter than that throw
/// IndexOutOfRangeException when the matching segment is reached.
/// </summary>
public class TimeOfDay : MonoBehaviour
{
	/// <summary>
	/// Keyframes for fog and camera background: index 0 at tOD 0 and 360, index 1 at 72, index 2
	/// held from 144 to 216, and index 3 at 288. The other four-entry arrays follow the same
	/// layout.
	/// </summary>
	public UnityEngine.Color32[] timeOfDay;

	public UnityEngine.Color32[] timeOfDayStormy;

	public UnityEngine.Color32[] waterColor;

	public UnityEngine.Color32[] waterColorStormy;

	public UnityEngine.Color32[] waterbottomColor;

	public UnityEngine.Color32[] waterbottomColorStormy;

	public UnityEngine.Color32[] deepWaterColor;

	public UnityEngine.Color32[] rimColor;

	public UnityEngine.Color32[] rimColorStormy;

	/// <summary>
	/// Index 0 sits at tOD 0 and 360 and index 1 at 72. The sun material blends 0→1 over 0–72 and
	/// 1→0 over 288–360.
	/// </summary>
	public UnityEngine.Color32[] sunColor;

	public UnityEngine.Color32[] sunShaftColor;

	/// <summary>
	/// Index 1 is held through 0–72, fades to index 0 by 144, is back at 1 by 288 and stays there
	/// through 288–360.
	/// </summary>
	public UnityEngine.Color32[] moonShaftColor;

	public UnityEngine.Color32[] squidRim;

	/// <summary>
	/// Blends 0→1 over 72–144 and 1→0 over 216–288, matching when the moon object is active.
	/// </summary>
	public UnityEngine.Color32[] moonColor;

	public UnityEngine.GameObject mainCamera;

	public UnityEngine.Color32[] rocksTOD;

	public UnityEngine.Color32[] CloudColor;

	public UnityEngine.Color32[] shadowColor;

	public UnityEngine.Color32[] lightsColor;

	public UnityEngine.Color32[] squidColor;

	public UnityEngine.Color32[] titleColor;

	public UnityEngine.Color32[] titleBottomColor;

	public UnityEngine.Color32[] titleTopColor;

	/// <summary>
	/// Index 1 is applied only during the 216–288 segment, and by the 144 save branch in Start. All
	/// other segments set index 0.
	/// </summary>
	public UnityEngine.Color32[] WindowsColor;

	public UnityEngine.GameObject sunRot;

	public UnityEngine.GameObject stars;

	public UnityEngine.GameObject moon;

	public UnityEngine.GameObject rainbow;

	public UnityEngine.GameObject sunObj;

	/// <summary>
	/// Seconds per degree of sun rotation; TOD divides by it on every tick.
	/// </summary>
	public float timeOfDaySpeed;

	public UnityEngine.Material waterMaterial;

	public UnityEngine.Material DeepWaterMaterial;

	public UnityEngine.Material sunMaterial;

	public UnityEngine.Material sunShaftMaterial;

	public UnityEngine.Material moonShaftMaterial;

	public UnityEngine.Material starsMaterial;

	public UnityEngine.Material rocksMaterial;

	public UnityEngine.Material sandMaterial;

	public UnityEngine.Material boatMaterial;

	public UnityEngine.Material weedMaterial;

	public UnityEngine.Material moonMaterial;

	public UnityEngine.Material cloudMaterial;

	public UnityEngine.Material woodMaterial;

	public UnityEngine.Material titleMaterial;

	public UnityEngine.Material windowsMaterial;

	public UnityEngine.Material fakeBG;

	public UnityEngine.GameObject shootingStar;

	public UnityEngine.Material squidy;

	/// <summary>
	/// Current phase in degrees. TOD wraps it to 0 at 360, and each 72-degree span selects a
	/// segment.
	/// </summary>
	public float tOD;

	public UnityEngine.ParticleSystem rainFx;

	public UnityEngine.GameObject player;

	public UnityEngine.GameObject stormFlashObj;

	public UnityEngine.AudioClip rainSound;

	public UnityEngine.AudioClip[] thunderSound;

	public UnityEngine.AudioSource rainSource;

	public UnityEngine.AudioSource thunderSource;

	/// <summary>
	/// When set, the emoji, rainbow and achievement steps in TOD and Rain are skipped.
	/// </summary>
	public bool isMenu;

	public PoolingSystem thunderPool;

	/// <summary>
	/// Shader property IDs, filled once in Start so the per-tick SetColor calls use integer
	/// lookups.
	/// </summary>
	private int colorID;

	private int topColorID;

	private int rimColorID;

	private int todColorID;

	private int bottomColorID;

	private int shadowColorID;

	private int sunColorID;

	private int alphaColorID;

	private UnityEngine.Color todColor;

	private float todCache;

	private Transform sunTransform;

	private Camera cameraComp;

	private Transform playerTransform;

	private float timeSpeed;

	/// <summary>
	/// tOD divided by 72: the integer part is the segment index and the fraction is the lerp weight
	/// inside it.
	/// </summary>
	private float tODBlend;

	private UnityEngine.Vector3 sunr;

	private float randomRain;

	/// <summary>
	/// True only while a rain spell is playing; Thunder loops on it and TOD will not roll new rain
	/// while it is set.
	/// </summary>
	private bool isRaining;

	private float lerpSpeed = 4f;

	private float elapsedTime;

	/// <summary>
	/// Gate for rolling Rain. TOD and Rain clear it, and it is reopened either when rain ends or by
	/// CheckRain after its delay.
	/// </summary>
	private bool ckeckForRain = true;

	private CameraScript cameraScript;

	/// <summary>
	/// Lets ShootingStars start once per cycle; TOD clears it in 144–216 and sets it again in
	/// 288–360.
	/// </summary>
	private bool startShootingStars = true;

	private Animator stormFlashController;

	/// <summary>
	/// Degrees of rotation accumulated toward achievement 38; a full cycle adds 360.
	/// </summary>
	private float dayCounter;

	private float todCounter;

	/// <summary>
	/// Cached clip count; Thunder picks a random index from 0 to this minus one.
	/// </summary>
	private int thunderSoundLength;

	private bool checkForDayCounter = true;

	private WaitForSeconds wait01 = new WaitForSeconds(1.18f);

	private void Start()
	{
		// Cached for Thunder, which spawns strikes relative to the player's position.
		playerTransform = player.transform;
		colorID = Shader.PropertyToID("_Color");
		topColorID = Shader.PropertyToID("_Top_Color");
		rimColorID = Shader.PropertyToID("_Rim_Color");
		todColorID = Shader.PropertyToID("_TimeOfDay");
		bottomColorID = Shader.PropertyToID("_Bottom_Color");
		sunColorID = Shader.PropertyToID("_SunColor");
		alphaColorID = Shader.PropertyToID("_Alpha");
		thunderSoundLength = thunderSound.Length;
		sunTransform = sunRot.GetComponent<Transform>();
		cameraComp = mainCamera.GetComponent<Camera>();
		// Rotates the sun by the inspector value of tOD before any save is read. The save branches
		// below replace this with absolute euler angles.
		sunTransform.Rotate(0f, 0f, 0f - tOD);
		if (stormFlashObj != null)
		{
			stormFlashController = stormFlashObj.GetComponent<Animator>();
			stormFlashObj.SetActive(false);
		}
		// The first TOD call comes 0.1 s after Start, which has already finished by then, so TOD
		// always sees the restored tOD.
		InvokeRepeating("TOD", 0.1f, 0.11f);
		cameraScript = mainCamera.GetComponent<CameraScript>();
		// A saved phase is restored when the save holds one. Otherwise the cycle starts at 0
		// degrees.
		if (ES2.Exists("savefile.txt?tag=tod"))
		{
			// The saved phase is snapped down to its segment start, e.g. 100 becomes 72. A value
			// exactly 72, 144, 216 or 288, or 360 and above, matches no branch. tOD and the sun
			// then keep what they were given above.
			float savedTod = ES2.Load<float>("savefile.txt?tag=tod");
			// Negative values also land here. The colors set in this branch show only until the
			// first TOD tick, which recomputes them from tOD 0.
			if (savedTod < 72f)
			{
				tOD = 0f;
				RenderSettings.fogColor = timeOfDay[1];
				cameraComp.backgroundColor = RenderSettings.fogColor;
				waterMaterial.SetColor(topColorID, waterColor[1]);
				waterMaterial.SetColor(bottomColorID, waterbottomColor[1]);
				waterMaterial.SetColor(rimColorID, rimColor[1]);
				DeepWaterMaterial.SetColor(topColorID, deepWaterColor[1]);
				sunMaterial.SetColor(sunColorID, sunColor[1]);
				sunShaftMaterial.SetColor(colorID, sunShaftColor[1]);
				moonShaftMaterial.SetColor(colorID, moonShaftColor[1]);
				squidy.SetColor(todColorID, squidColor[1]);
				todColor = rocksTOD[1];
				boatMaterial.SetColor(todColorID, todColor);
				rocksMaterial.SetColor(todColorID, todColor);
				fakeBG.SetColor(todColorID, todColor);
				sandMaterial.SetColor(todColorID, todColor);
				woodMaterial.SetColor(todColorID, todColor);
				squidy.SetColor(rimColorID, squidRim[1]);
				cloudMaterial.SetColor(todColorID, CloudColor[1]);
				sunTransform.localEulerAngles = new UnityEngine.Vector3(0f, 0f, 0f);
				// Two SetColor calls write the same rim property, so this later squidRim[2] value
				// is the one that stays.
				squidy.SetColor(rimColorID, squidRim[2]);
				windowsMaterial.SetColor("_Color", WindowsColor[0]);
				if (titleMaterial != null)
				{
					titleMaterial.SetColor(rimColorID, titleColor[1]);
					titleMaterial.SetColor(topColorID, titleBottomColor[1]);
					titleMaterial.SetColor(bottomColorID, titleTopColor[1]);
				}
			}
			// These colors are replaced on the first tick, because TOD lerps every one of them
			// again in the 72–144 segment.
			if (savedTod > 72f && savedTod < 144f)
			{
				tOD = 72f;
				RenderSettings.fogColor = timeOfDay[2];
				cameraComp.backgroundColor = RenderSettings.fogColor;
				waterMaterial.SetColor(topColorID, waterColor[2]);
				waterMaterial.SetColor(rimColorID, rimColor[2]);
				waterMaterial.SetColor(bottomColorID, waterbottomColor[2]);
				DeepWaterMaterial.SetColor(topColorID, deepWaterColor[2]);
				sunShaftMaterial.SetColor(colorID, sunShaftColor[2]);
				moonShaftMaterial.SetColor(colorID, moonShaftColor[0]);
				squidy.SetColor(rimColorID, squidRim[2]);
				stars.SetActive(true);
				starsMaterial.SetFloat(alphaColorID, 0.65f);
				todColor = rocksTOD[2];
				rocksMaterial.SetColor(todColorID, todColor);
				fakeBG.SetColor(todColorID, todColor);
				sandMaterial.SetColor(todColorID, todColor);
				boatMaterial.SetColor(todColorID, todColor);
				woodMaterial.SetColor(todColorID, todColor);
				squidy.SetColor(todColorID, squidColor[2]);
				moonMaterial.SetColor(sunColorID, moonColor[1]);
				cloudMaterial.SetColor(todColorID, CloudColor[2]);
				squidy.SetColor(rimColorID, squidRim[2]);
				windowsMaterial.SetColor("_Color", WindowsColor[0]);
				if (titleMaterial != null)
				{
					titleMaterial.SetColor(rimColorID, titleColor[2]);
					titleMaterial.SetColor(topColorID, titleBottomColor[2]);
					titleMaterial.SetColor(bottomColorID, titleTopColor[2]);
				}
				// Negative z matches TOD, which rotates about Vector3.back: 72 degrees per
				// segment.
				sunTransform.localEulerAngles = new UnityEngine.Vector3(0f, 0f, -72f);
			}
			// TOD sets no colors between 144 and 216, so the values written here stay on screen
			// until tOD passes 216.
			if (savedTod > 144f && savedTod < 216f)
			{
				tOD = 144f;
				RenderSettings.fogColor = timeOfDay[2];
				cameraComp.backgroundColor = RenderSettings.fogColor;
				waterMaterial.SetColor(topColorID, waterColor[2]);
				waterMaterial.SetColor(rimColorID, rimColor[2]);
				waterMaterial.SetColor(bottomColorID, waterbottomColor[2]);
				DeepWaterMaterial.SetColor(topColorID, deepWaterColor[2]);
				sunShaftMaterial.SetColor(colorID, sunShaftColor[2]);
				moonShaftMaterial.SetColor(colorID, moonShaftColor[0]);
				squidy.SetColor(rimColorID, squidRim[2]);
				stars.SetActive(true);
				starsMaterial.SetFloat(alphaColorID, 0.65f);
				todColor = rocksTOD[2];
				rocksMaterial.SetColor(todColorID, todColor);
				fakeBG.SetColor(todColorID, todColor);
				sandMaterial.SetColor(todColorID, todColor);
				boatMaterial.SetColor(todColorID, todColor);
				woodMaterial.SetColor(todColorID, todColor);
				squidy.SetColor(todColorID, squidColor[2]);
				moonMaterial.SetColor(sunColorID, moonColor[1]);
				cloudMaterial.SetColor(todColorID, CloudColor[2]);
				squidy.SetColor(rimColorID, squidRim[1]);
				sunTransform.localEulerAngles = new UnityEngine.Vector3(0f, 0f, -144f);
				windowsMaterial.SetColor("_Color", WindowsColor[1]);
				if (titleMaterial != null)
				{
					titleMaterial.SetColor(rimColorID, titleColor[2]);
					titleMaterial.SetColor(topColorID, titleBottomColor[2]);
					titleMaterial.SetColor(bottomColorID, titleTopColor[2]);
				}
			}
			// Stars stay active but are made fully transparent, because 216 is where the stars'
			// alpha has already faded to 0 in TOD's lerp.
			if (savedTod > 216f && savedTod < 288f)
			{
				tOD = 216f;
				RenderSettings.fogColor = timeOfDay[2];
				cameraComp.backgroundColor = RenderSettings.fogColor;
				waterMaterial.SetColor(topColorID, waterColor[2]);
				waterMaterial.SetColor(rimColorID, rimColor[2]);
				waterMaterial.SetColor(bottomColorID, waterbottomColor[2]);
				DeepWaterMaterial.SetColor(topColorID, deepWaterColor[2]);
				sunShaftMaterial.SetColor(colorID, sunShaftColor[2]);
				squidy.SetColor(rimColorID, squidRim[2]);
				starsMaterial.SetFloat(alphaColorID, 0f);
				moonShaftMaterial.SetColor(colorID, moonShaftColor[0]);
				squidy.SetColor(todColorID, squidColor[3]);
				todColor = rocksTOD[3];
				rocksMaterial.SetColor(todColorID, todColor);
				fakeBG.SetColor(todColorID, todColor);
				sandMaterial.SetColor(todColorID, todColor);
				boatMaterial.SetColor(todColorID, todColor);
				woodMaterial.SetColor(todColorID, todColor);
				squidy.SetColor(rimColorID, squidRim[1]);
				moonMaterial.SetColor(sunColorID, moonColor[0]);
				cloudMaterial.SetColor(todColorID, CloudColor[3]);
				sunTransform.localEulerAngles = new UnityEngine.Vector3(0f, 0f, -216f);
				windowsMaterial.SetColor("_Color", WindowsColor[0]);
				if (titleMaterial != null)
				{
					titleMaterial.SetColor(rimColorID, titleColor[3]);
					titleMaterial.SetColor(topColorID, titleBottomColor[3]);
					titleMaterial.SetColor(bottomColorID, titleTopColor[3]);
				}
			}
			// Stars are deactivated here as in TOD's last segment, and the sun material starts
			// from index 0.
			if (savedTod > 288f && savedTod < 360f)
			{
				tOD = 288f;
				RenderSettings.fogColor = timeOfDay[0];
				cameraComp.backgroundColor = RenderSettings.fogColor;
				waterMaterial.SetColor(topColorID, waterColor[0]);
				waterMaterial.SetColor(rimColorID, rimColor[0]);
				waterMaterial.SetColor(bottomColorID, waterbottomColor[0]);
				DeepWaterMaterial.SetColor(topColorID, deepWaterColor[0]);
				stars.SetActive(false);
				squidy.SetColor(rimColorID, squidRim[0]);
				squidy.SetColor(todColorID, squidColor[0]);
				todColor = rocksTOD[0];
				rocksMaterial.SetColor(todColorID, todColor);
				fakeBG.SetColor(todColorID, todColor);
				sandMaterial.SetColor(todColorID, todColor);
				moonShaftMaterial.SetColor(colorID, moonShaftColor[1]);
				boatMaterial.SetColor(todColorID, todColor);
				woodMaterial.SetColor(todColorID, todColor);
				squidy.SetColor(rimColorID, squidRim[2]);
				sunMaterial.SetColor(sunColorID, sunColor[0]);
				windowsMaterial.SetColor("_Color", WindowsColor[0]);
				cloudMaterial.SetColor(todColorID, CloudColor[0]);
				sunTransform.localEulerAngles = new UnityEngine.Vector3(0f, 0f, -288f);
				if (titleMaterial != null)
				{
					titleMaterial.SetColor(rimColorID, titleColor[0]);
					titleMaterial.SetColor(topColorID, titleBottomColor[0]);
					titleMaterial.SetColor(bottomColorID, titleTopColor[0]);
				}
			}
		}
		else
		{
			tOD = 0f;
			sunTransform.localEulerAngles = new UnityEngine.Vector3(0f, 0f, 0f);
		}
		// Records the phase chosen at startup, after any snap from the save.
		todCache = tOD;
	}

	private void TOD()
	{
		// TOD runs every 0.11 s through InvokeRepeating and each call advances by those 0.11 s,
		// so the sky turns 1 / timeOfDaySpeed degrees a second at any frame rate. For example,
		// timeOfDaySpeed 0.01 moves 11 degrees per call. A timeOfDaySpeed of zero would make this
		// infinite.
		timeSpeed = 0.11f / timeOfDaySpeed;
		tOD += timeSpeed;
		// Example: tOD 100 gives 1.389. Segment 72–144 subtracts 1, so every blend there is 38.9%
		// of the way from index 1 to index 2. Color.Lerp and Mathf.Lerp clamp the weight to 0..1.
		tODBlend = tOD / 72f;
		// Rotating about Vector3.back by the same step keeps the sun's z angle at minus the
		// accumulated degrees, matching the angles Start assigns.
		sunTransform.Rotate(UnityEngine.Vector3.back * timeSpeed);
		// Counts only outside the menu, on level 13 and until the achievement unlocks. Once
		// dayCounter reaches the goal, the achievement is unlocked and checked.
		if (!isMenu && AchievementManagerV2.Instance.level == 13 && !AchievementManagerV2.Instance.achievementList[38].unlocked)
		{
			dayCounter += timeSpeed;
			if (dayCounter >= AchievementManagerV2.Instance.achievementList[38].goal)
			{
				AchievementManagerV2.Instance.achievementList[38].unlocked = true;
				AchievementManagerV2.Instance.CheckAchievements();
				AchievementManagerV2.Instance.IngameObjValidation(38);
			}
		}
		// First segment: each color goes from index 0 toward index 1 as the weight runs from 0 to
		// 1.
		if (tOD < 72f)
		{
			RenderSettings.fogColor = UnityEngine.Color.Lerp(timeOfDay[0], timeOfDay[1], tODBlend);
			// Camera background copies the fog color so the sky and the distant fog match.
			cameraComp.backgroundColor = RenderSettings.fogColor;
			waterMaterial.SetColor(topColorID, UnityEngine.Color.Lerp(waterColor[0], waterColor[1], tODBlend));
			waterMaterial.SetColor(bottomColorID, UnityEngine.Color.Lerp(waterbottomColor[0], waterbottomColor[1], tODBlend));
			waterMaterial.SetColor(rimColorID, UnityEngine.Color.Lerp(rimColor[0], rimColor[1], tODBlend));
			DeepWaterMaterial.SetColor(topColorID, UnityEngine.Color.Lerp(deepWaterColor[0], deepWaterColor[1], tODBlend));
			sunMaterial.SetColor(sunColorID, UnityEngine.Color.Lerp(sunColor[0], sunColor[1], tODBlend));
			sunShaftMaterial.SetColor(colorID, UnityEngine.Color.Lerp(sunShaftColor[0], sunShaftColor[1], tODBlend));
			moonShaftMaterial.SetColor(colorID, moonShaftColor[1]);
			squidy.SetColor(todColorID, UnityEngine.Color.Lerp(squidColor[0], squidColor[1], tODBlend));
			todColor = UnityEngine.Color.Lerp(rocksTOD[0], rocksTOD[1], tODBlend);
			boatMaterial.SetColor(todColorID, todColor);
			rocksMaterial.SetColor(todColorID, todColor);
			fakeBG.SetColor(todColorID, todColor);
			sandMaterial.SetColor(todColorID, todColor);
			woodMaterial.SetColor(todColorID, todColor);
			squidy.SetColor(rimColorID, UnityEngine.Color.Lerp(squidRim[0], squidRim[1], tODBlend));
			cloudMaterial.SetColor(todColorID, UnityEngine.Color.Lerp(CloudColor[0], CloudColor[1], tODBlend));
			windowsMaterial.SetColor("_Color", WindowsColor[0]);
			if (titleMaterial != null)
			{
				titleMaterial.SetColor(rimColorID, UnityEngine.Color.Lerp(titleColor[0], titleColor[1], tODBlend));
				titleMaterial.SetColor(topColorID, UnityEngine.Color.Lerp(titleBottomColor[0], titleBottomColor[1], tODBlend));
				titleMaterial.SetColor(bottomColorID, UnityEngine.Color.Lerp(titleTopColor[0], titleTopColor[1], tODBlend));
			}
		}
		// Strict bounds mean a tick landing exactly on 72, 144, 216 or 288 updates nothing until
		// the next tick.
		if (tOD > 72f && tOD < 144f)
		{
			// Rain is rolled at most once per open gate; clearing the flag here stops later ticks
			// from starting more coroutines before Rain runs.
			if (!isRaining && ckeckForRain)
			{
				StartCoroutine(Rain());
				ckeckForRain = false;
			}
			// The moon is shown from 72 until TOD's 288–360 segment hides it.
			moon.SetActive(true);
			RenderSettings.fogColor = UnityEngine.Color.Lerp(timeOfDay[1], timeOfDay[2], tODBlend - 1f);
			cameraComp.backgroundColor = RenderSettings.fogColor;
			waterMaterial.SetColor(topColorID, UnityEngine.Color.Lerp(waterColor[1], waterColor[2], tODBlend - 1f));
			waterMaterial.SetColor(rimColorID, UnityEngine.Color.Lerp(rimColor[1], rimColor[2], tODBlend - 1f));
			waterMaterial.SetColor(bottomColorID, UnityEngine.Color.Lerp(waterbottomColor[1], waterbottomColor[2], tODBlend - 1f));
			DeepWaterMaterial.SetColor(topColorID, UnityEngine.Color.Lerp(deepWaterColor[1], deepWaterColor[2], tODBlend - 1f));
			sunShaftMaterial.SetColor(colorID, UnityEngine.Color.Lerp(sunShaftColor[1], sunShaftColor[2], tODBlend - 1f));
			squidy.SetColor(rimColorID, UnityEngine.Color.Lerp(squidRim[1], squidRim[2], tODBlend - 1f));
			moonShaftMaterial.SetColor(colorID, UnityEngine.Color.Lerp(moonShaftColor[1], moonShaftColor[0], tODBlend - 1f));
			stars.SetActive(true);
			// Stars fade in from 0 to 0.65 alpha across this segment; 216–288 fades them back out.
			starsMaterial.SetFloat(alphaColorID, Mathf.Lerp(0f, 0.65f, tODBlend - 1f));
			todColor = UnityEngine.Color.Lerp(rocksTOD[1], rocksTOD[2], tODBlend - 1f);
			rocksMaterial.SetColor(todColorID, todColor);
			fakeBG.SetColor(todColorID, todColor);
			sandMaterial.SetColor(todColorID, todColor);
			boatMaterial.SetColor(todColorID, todColor);
			woodMaterial.SetColor(todColorID, todColor);
			squidy.SetColor(todColorID, UnityEngine.Color.Lerp(squidColor[1], squidColor[2], tODBlend - 1f));
			moonMaterial.SetColor(sunColorID, UnityEngine.Color.Lerp(moonColor[0], moonColor[1], tODBlend - 1f));
			cloudMaterial.SetColor(todColorID, UnityEngine.Color.Lerp(CloudColor[1], CloudColor[2], tODBlend - 1f));
			windowsMaterial.SetColor("_Color", WindowsColor[0]);
			if (titleMaterial != null)
			{
				titleMaterial.SetColor(rimColorID, UnityEngine.Color.Lerp(titleColor[1], titleColor[2], tODBlend - 1f));
				titleMaterial.SetColor(topColorID, UnityEngine.Color.Lerp(titleBottomColor[1], titleBottomColor[2], tODBlend - 1f));
				titleMaterial.SetColor(bottomColorID, UnityEngine.Color.Lerp(titleTopColor[1], titleTopColor[2], tODBlend - 1f));
			}
		}
		// Starts one shooting star per cycle, since startShootingStars is rearmed only in the
		// 288–360 segment.
		if (tOD > 144f && tOD < 216f && startShootingStars)
		{
			StartCoroutine(ShootingStars());
			startShootingStars = false;
		}
		// No color work here: the values left at the end of the previous segment, about index 2,
		// stay on screen.
		if (tOD > 144f && tOD < 216f && !isRaining && ckeckForRain)
		{
			StartCoroutine(Rain());
			ckeckForRain = false;
		}
		if (tOD > 216f && tOD < 288f)
		{
			if (!isRaining && ckeckForRain)
			{
				StartCoroutine(Rain());
				ckeckForRain = false;
			}
			// Weight is tODBlend minus 3, so tOD 216 gives 0 and 288 gives 1. Example: tOD 252
			// gives 0.5.
			RenderSettings.fogColor = UnityEngine.Color.Lerp(timeOfDay[2], timeOfDay[3], tODBlend - 3f);
			cameraComp.backgroundColor = RenderSettings.fogColor;
			waterMaterial.SetColor(topColorID, UnityEngine.Color.Lerp(waterColor[2], waterColor[3], tODBlend - 3f));
			waterMaterial.SetColor(rimColorID, UnityEngine.Color.Lerp(rimColor[2], rimColor[3], tODBlend - 3f));
			waterMaterial.SetColor(bottomColorID, UnityEngine.Color.Lerp(waterbottomColor[2], waterbottomColor[3], tODBlend - 3f));
			DeepWaterMaterial.SetColor(topColorID, UnityEngine.Color.Lerp(deepWaterColor[2], deepWaterColor[3], tODBlend - 3f));
			sunShaftMaterial.SetColor(colorID, UnityEngine.Color.Lerp(sunShaftColor[2], sunShaftColor[3], tODBlend - 3f));
			squidy.SetColor(rimColorID, UnityEngine.Color.Lerp(squidRim[2], squidRim[3], tODBlend - 3f));
			starsMaterial.SetFloat(alphaColorID, Mathf.Lerp(0.65f, 0f, tODBlend - 3f));
			moonShaftMaterial.SetColor(colorID, UnityEngine.Color.Lerp(moonShaftColor[0], moonShaftColor[1], tODBlend - 3f));
			squidy.SetColor(todColorID, UnityEngine.Color.Lerp(squidColor[2], squidColor[3], tODBlend - 3f));
			todColor = UnityEngine.Color.Lerp(rocksTOD[2], rocksTOD[3], tODBlend - 3f);
			rocksMaterial.SetColor(todColorID, todColor);
			fakeBG.SetColor(todColorID, todColor);
			sandMaterial.SetColor(todColorID, todColor);
			boatMaterial.SetColor(todColorID, todColor);
			woodMaterial.SetColor(todColorID, todColor);
			moonMaterial.SetColor(sunColorID, UnityEngine.Color.Lerp(moonColor[1], moonColor[0], tODBlend - 3f));
			windowsMaterial.SetColor("_Color", WindowsColor[1]);
			cloudMaterial.SetColor(todColorID, UnityEngine.Color.Lerp(CloudColor[2], CloudColor[3], tODBlend - 3f));
			if (titleMaterial != null)
			{
				titleMaterial.SetColor(rimColorID, UnityEngine.Color.Lerp(titleColor[2], titleColor[3], tODBlend - 3f));
				titleMaterial.SetColor(topColorID, UnityEngine.Color.Lerp(titleBottomColor[2], titleBottomColor[3], tODBlend - 3f));
				titleMaterial.SetColor(bottomColorID, UnityEngine.Color.Lerp(titleTopColor[2], titleTopColor[3], tODBlend - 3f));
			}
		}
		// Last segment blends index 3 back to index 0, so the colors meet the start of the next
		// cycle at 360.
		if (tOD > 288f && tOD < 360f)
		{
			// Rearms the shooting star for the next pass through 144–216.
			startShootingStars = true;
			moon.SetActive(false);
			RenderSettings.fogColor = UnityEngine.Color.Lerp(timeOfDay[3], timeOfDay[0], tODBlend - 4f);
			cameraComp.backgroundColor = RenderSettings.fogColor;
			waterMaterial.SetColor(topColorID, UnityEngine.Color.Lerp(waterColor[3], waterColor[0], tODBlend - 4f));
			waterMaterial.SetColor(rimColorID, UnityEngine.Color.Lerp(rimColor[3], rimColor[0], tODBlend - 4f));
			waterMaterial.SetColor(bottomColorID, UnityEngine.Color.Lerp(waterbottomColor[3], waterbottomColor[0], tODBlend - 4f));
			DeepWaterMaterial.SetColor(topColorID, UnityEngine.Color.Lerp(deepWaterColor[3], deepWaterColor[0], tODBlend - 4f));
			stars.SetActive(false);
			squidy.SetColor(rimColorID, UnityEngine.Color.Lerp(squidRim[3], squidRim[0], tODBlend - 4f));
			squidy.SetColor(todColorID, UnityEngine.Color.Lerp(squidColor[3], squidColor[0], tODBlend - 4f));
			todColor = UnityEngine.Color.Lerp(rocksTOD[3], rocksTOD[0], tODBlend - 4f);
			rocksMaterial.SetColor(todColorID, todColor);
			fakeBG.SetColor(todColorID, todColor);
			sandMaterial.SetColor(todColorID, todColor);
			sunShaftMaterial.SetColor(colorID, UnityEngine.Color.Lerp(sunShaftColor[3], sunShaftColor[0], tODBlend - 4f));
			boatMaterial.SetColor(todColorID, todColor);
			woodMaterial.SetColor(todColorID, todColor);
			// Sun color goes from index 1 back to index 0, mirroring the 0–72 segment.
			sunMaterial.SetColor(sunColorID, UnityEngine.Color.Lerp(sunColor[1], sunColor[0], tODBlend - 4f));
			windowsMaterial.SetColor("_Color", WindowsColor[0]);
			cloudMaterial.SetColor(todColorID, UnityEngine.Color.Lerp(CloudColor[3], CloudColor[0], tODBlend - 4f));
			if (titleMaterial != null)
			{
				titleMaterial.SetColor(rimColorID, UnityEngine.Color.Lerp(titleColor[3], titleColor[0], tODBlend - 4f));
				titleMaterial.SetColor(topColorID, UnityEngine.Color.Lerp(titleBottomColor[3], titleBottomColor[0], tODBlend - 4f));
				titleMaterial.SetColor(bottomColorID, UnityEngine.Color.Lerp(titleTopColor[3], titleTopColor[0], tODBlend - 4f));
			}
		}
		// tOD resets to exactly 0, so any amount past 360 from the last step is dropped.
		if (tOD >= 360f)
		{
			tOD = 0f;
		}
	}

	private IEnumerator Rain()
	{
		// The integer Random.Range excludes its maximum, so the roll is 0 to 6, and only 2 brings
		// rain: a one-in-seven chance per roll.
		randomRain = UnityEngine.Random.Range(0, 7);
		if (stormFlashObj != null)
		{
			// The flash object is enabled on every roll, whether or not rain follows.
			stormFlashObj.SetActive(true);
		}
		ckeckForRain = false;
		if (randomRain == 2f)
		{
			rainSource.Play();
			if (!isMenu)
			{
				PlayerScript.Instance.emoji.EmojiDisplay(3);
			}
			// Setting isRaining before starting Thunder matters: Thunder's while loop would exit
			// immediately if the flag were still false.
			isRaining = true;
			ckeckForRain = false;
			StartCoroutine(Thunder());
			rainFx.Play();
			// Rain lasts 30 to 44 whole seconds, since the integer Range excludes 45.
			yield return new WaitForSeconds(UnityEngine.Random.Range(30, 45));
			rainSource.Stop();
			rainFx.Stop();
			if (stormFlashObj != null)
			{
				stormFlashObj.SetActive(false);
			}
			isRaining = false;
			// Reopens the rain roll right away. CheckRain, started below, reopens it again after
			// its own delay.
			ckeckForRain = true;
			elapsedTime = 0f;
			// A rainbow appears only if the rain ends in a daytime segment (0–72 or 288–360). It
			// is placed 1200 units along x ahead of the player's position.
			if (!isMenu && ((tOD > 0f && tOD < 72f) || (tOD > 288f && tOD < 360f)))
			{
				rainbow.transform.position = new UnityEngine.Vector3(PlayerScript.Instance.playerPos + 1200f, 0f, -109f);
				rainbow.SetActive(true);
			}
			// Each finished rain on level 7 adds one to achievement 18; it unlocks when the
			// completion count reaches the goal.
			if (!isMenu && AchievementManagerV2.Instance.level == 7 && !AchievementManagerV2.Instance.achievementList[18].unlocked)
			{
				AchievementManagerV2.Instance.achievementList[18].completion++;
				if (AchievementManagerV2.Instance.achievementList[18].completion >= AchievementManagerV2.Instance.achievementList[18].goal)
				{
					AchievementManagerV2.Instance.achievementList[18].unlocked = true;
					AchievementManagerV2.Instance.CheckAchievements();
					AchievementManagerV2.Instance.IngameObjValidation(18);
				}
			}
		}
		// Runs after both outcomes. After a dry roll, the gate stays closed until CheckRain
		// reopens it.
		yield return StartCoroutine(CheckRain());
	}

	private IEnumerator CheckRain()
	{
		// Waits 60 to 79 whole seconds before allowing the next rain roll.
		yield return new WaitForSeconds(UnityEngine.Random.Range(60, 80));
		ckeckForRain = true;
	}

	/// <summary>
	/// Loops only while isRaining stays true. Each strike waits 5-13 s, then, if it still rains,
	/// spawns pooled thunder near the player: x offset -40..39, z offset 0..249.
	/// </summary>
	private IEnumerator Thunder()
	{
		while (isRaining)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(5, 14));
			// Rain can end during the wait; this check keeps a strike from firing after rainSource
			// has stopped.
			if (!isRaining)
			{
				yield break;
			}
			thunderPool.InstantiateAPS("FXThunder", new UnityEngine.Vector3(playerTransform.position.x + UnityEngine.Random.Range(-40, 40), 0f, playerTransform.position.z + UnityEngine.Random.Range(0, 250)), Quaternion.identity);
			// stormFlashController is assigned only when stormFlashObj was set in Start, so the
			// flash is skipped without that object.
			if (stormFlashController != null)
			{
				stormFlashController.SetBool("Storm", true);
			}
			// Integer Range picks any clip index from 0 to length minus 1. With an empty
			// thunderSound array it returns 0 and the indexing throws.
			thunderSource.PlayOneShot(thunderSound[UnityEngine.Random.Range(0, thunderSoundLength)]);
		}
	}

	/// <summary>
	/// Started from TOD once per cycle in 144–216. It enables the shooting star object, waits 3 to
	/// 6 whole seconds, then enables it again.
	/// </summary>
	private IEnumerator ShootingStars()
	{
		if (shootingStar != null)
		{
			shootingStar.SetActive(true);
		}
		yield return new WaitForSeconds(UnityEngine.Random.Range(3, 7));
		if (shootingStar != null)
		{
			shootingStar.SetActive(true);
		}
	}

	private void DayCounter()
	{
	}
}
