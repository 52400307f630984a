// The game scene, built in code as Unity would load it: the objects, tags and inspector values the
// scripts read, blank placeholders for the art, and the prefabs in their pools.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EZCameraShake;

/// <summary>
/// The loaded scene and the objects the host and the tests reach into.
/// </summary>
public class GameScene
{
	/// <summary>
	/// These are filled in only at the very end of Load, after the root objects have been
	/// activated.
	/// </summary>
	public GameManager gameManager;
	public PlayerScript player;
	public StopTuto stopTuto;
	public ObstacleManagerV2 obstacleManager;
	public BackGround_ManagerV2 backGroundManager;
	public TimeOfDay timeOfDay;
	public AchievementManagerV2 achievements;
	public Navigation navigation;

	/// <summary>
	/// This is the local position and collider centre for anything placed at its parent's pivot.
	/// </summary>
	static readonly Vector3 origin = new Vector3(0, 0, 0);

	// The scene's root objects, activated in this order once every object is filled in.
	static List<GameObject> roots;

	/// <summary>
	/// Builds the scene. Every object is filled in before any Awake runs, as when Unity loads a
	/// scene; the obstacle and background managers start inactive (GameManager activates them).
	/// </summary>
	public static GameScene Load()
	{
		// The list is replaced on every Load, so a second Load never reactivates the roots of an
		// earlier scene. It must exist before the first Obj or Pool call, because Obj appends to
		// it.
		roots = new List<GameObject>();
		GameScene scene = new GameScene();

		// Pools looked up by tag: effects, pelicans, Squidy's minions.
		PoolingSystem fxPool = Pool("FX_Pool", "6", Effect("Plouf_FX", 1), Effect("FXThunder", 1.5f));
		Pool("Pelican_Pool", "10", Pelican());
		// The minion is a prefab made with Off, so it never joins roots and stays inactive. Squidy
		// refers to it by this exact name through its minion array.
		GameObject minion = Off("Squidy_Minion", "Untagged", typeof(Animator), typeof(AudioSource), typeof(Squidy_Minions), typeof(BackGround_Module));
		minion.GetComponent<Squidy_Minions>().minionController = minion.GetComponent<Animator>();
		minion.GetComponent<Squidy_Minions>().slap = Clip("Slap");
		// The collider is a 6 × 8 × 30 box centred on the minion's pivot.
		Box(minion, origin, new Vector3(6, 8, 30));
		Pool("Minion_Pool", "4", minion);

		// Obstacles by difficulty: what the whale hits stands at the surface (rocks: leap over or
		// dive under them), in the air (arches: stay low) or under water (reefs: stay up).
		GameObject pelicanRock = Obstacle("Rock_Pelican", 20, -2, 2, false);
		Child(pelicanRock, "PelicanSpawner", new Vector3(-20, 0, 0), typeof(PelicanSpawner));
		// Each difficulty pool is handed to ObstacleManagerV2 further down. Obstacle lengths grow
		// with difficulty, from 20–30 in the super easy pool to 40 in the hard one.
		PoolingSystem superEasy = Pool("Obstacles_SuperEasy", "Untagged",
			Obstacle("Rock_01", 20, -2, 2, true), Obstacle("Arch_01", 30, 9, 17, true));
		PoolingSystem easy = Pool("Obstacles_Easy", "Untagged",
			Obstacle("Rock_02", 25, -2, 3, true), pelicanRock, Obstacle("Reef_01", 30, -20, -13, true));
		PoolingSystem medium = Pool("Obstacles_Medium", "Untagged",
			Obstacle("Rock_03", 30, -3, 3, true), Obstacle("Arch_02", 35, 7, 15, false), Obstacle("Reef_02", 35, -18, -12, true));
		PoolingSystem hard = Pool("Obstacles_Hard", "Untagged",
			Obstacle("Wall_01", 40, -4, 6, false), Obstacle("Reef_03", 40, -16, -10, true), Obstacle("Arch_03", 40, 6, 14, true));
		PoolingSystem iceFloes = Pool("IceFloe_Pool", "Untagged",
			Obstacle("IceBlock_01", 25, -2, 2, true), Obstacle("IceBlock_02", 30, -3, 3, false));
		// The land is 300 long, so Obstacle gives it a destroyDistance of 450. Its box is 75 wide,
		// centred at x 150, and spans y −2 to 1.
		GameObject land = Obstacle("Land_01", 300, -2, 1, false);
		// isLand can only be set here, after Obstacle has added the ObstacleModule.
		land.GetComponent<ObstacleModule>().isLand = true;
		// The tent sits midway along the land, just above its top.
		Child(land, "Tent", new Vector3(150, 2, 0), typeof(TentJump));
		PoolingSystem lands = Pool("Land_Pool", "Untagged", land);
		GameObject canon = Obstacle("CanonRoot", 20, 0, 8, false);
		// The AudioSource must be added before the next lines, or the GetComponent call that feeds
		// SoundTrigger.source would find nothing.
		canon.AddComponent<AudioSource>();
		SoundTrigger canonSound = canon.AddComponent<SoundTrigger>();
		canonSound.source = canon.GetComponent<AudioSource>();
		canonSound.sound = Clip("CanonShot");
		PoolingSystem canons = Pool("Canon_Pool", "Untagged", canon);
		// All three pickups share the same BackGround_Module and 6 × 12 × 30 box, so the tag is
		// the one thing that tells them apart.
		PoolingSystem pickups = Pool("Pickups_Pool", "Untagged", Pickup("Bonus_01", "Bonus"), Pickup("Coin", "Coin"), Pickup("Buoy", "Buoy"));

		// Bosses: they start their fight themselves (autoStart) once pooled in.
		PoolingSystem bosses = Pool("Boss_Pool", "Untagged",
			Squidy(), Alien(), NoDanger("PirateBoss", 60), NoDanger("Craby", 30), NoDanger("LightFish", 40));

		// Background: water tiles 200 long, the ice floe run, the leap, scenery and creatures.
		GameObject iceStart = Tile("Istart");
		// The ice tiles (Istart, ITile, Istop) sit in the water pool next to the plain water tile.
		// The start and stop tiles carry FX_Trigger and a box 10 long, 200 high and 200 deep.
		iceStart.AddComponent<FX_Trigger>().start = true;
		Box(iceStart, origin, new Vector3(10, 200, 200));
		GameObject iceStop = Tile("Istop");
		iceStop.AddComponent<FX_Trigger>().stop = true;
		Box(iceStop, origin, new Vector3(10, 200, 200));
		GameObject leap = Tile("Leap_01");
		// The leap tile's SloMoZone has a box 40 long, the same 200 × 200 cross-section as the ice
		// triggers.
		leap.AddComponent<SloMoZone>().camFocus = true;
		Box(leap, origin, new Vector3(40, 200, 200));
		PoolingSystem water = Pool("Water_Pool", "Untagged", Tile("WaterPlane02"), iceStart, Tile("ITile"), iceStop);
		PoolingSystem underSea = Pool("UnderSea_Pool", "Untagged", Tile("USR02"));
		PoolingSystem leaps = Pool("Leap_Pool", "Untagged", leap);
		PoolingSystem layer1 = Pool("Layer1_Pool", "Untagged", Scenery("Island_01"), Scenery("Island_02"));
		PoolingSystem layer2 = Pool("Layer2_Pool", "Untagged", Scenery("Mountains_01"));
		PoolingSystem seaWeed = Pool("SeaWeed_Pool", "Untagged", Scenery("SeaWeed_01"), Scenery("SeaWeed_02"));
		PoolingSystem birds = Pool("Birds_Pool", "Untagged", Seagull());
		// Scenery adds the extra components before its own BackGround_Module, so the Animator is
		// already there for the next line to find.
		GameObject boids = Scenery("FishBoids_01", typeof(Animator), typeof(FishBoids_Anim));
		boids.GetComponent<FishBoids_Anim>().fishController = boids.GetComponent<Animator>();
		Box(boids, origin, new Vector3(20, 20, 20));
		PoolingSystem fishBoids = Pool("FishBoids_Pool", "Untagged", boids);
		GameObject fish = Scenery("Fish_01", typeof(Fish));
		Box(fish, origin, new Vector3(10, 10, 10));
		GameObject boat = Scenery("FishBoat", typeof(FishBoat_Variations));
		FishBoat_Variations variations = boat.GetComponent<FishBoat_Variations>();
		// The boat's three visual variants are plain empty children at its pivot.
		variations.visual1 = Child(boat, "Visual1", origin);
		variations.visual2 = Child(boat, "Visual2", origin);
		variations.visual3 = Child(boat, "Visual3", origin);
		PoolingSystem underSeaStuff = Pool("UnderSeaStuff_Pool", "Untagged", fish, boat);

		// The whale.
		GameObject whale = Obj("Whale", "1", typeof(Rigidbody), typeof(AudioSource), typeof(Archimede), typeof(PlayerScript), typeof(FxSound_Event));
		Box(whale, origin, new Vector3(4, 2, 2));
		Rigidbody whaleBody = whale.GetComponent<Rigidbody>();
		Archimede buoyancy = whale.GetComponent<Archimede>();
		buoyancy.rb = whaleBody;
		// The whale's water drag is 1, against 5 for the pelican ragdoll below.
		buoyancy.waterDrag = 1;
		buoyancy.splashSounds = Clips("Splash", 2);
		buoyancy.ragDollSource = whale.GetComponent<AudioSource>();
		// Particles turns playOnAwake off, so the bubbles and snow wait until a script plays them
		// rather than starting when the whale activates.
		buoyancy.playerBubble = Particles(whale, "Bubbles", true);
		PlayerScript player = whale.GetComponent<PlayerScript>();
		player.playerSound = whale.GetComponent<AudioSource>();
		player.bossExclamation = Clip("BossExclamation");
		player.snow = Particles(whale, "Snow", true);
		// The emoji holder sits 6 above the whale. It stays active, but each of its ten children
		// is hidden one by one.
		player.emoji = Child(whale, "Emoji", new Vector3(0, 6, 0), typeof(Emoji)).GetComponent<Emoji>();
		player.emoji.emojis = new GameObject[10];
		for (int i = 0; i < player.emoji.emojis.Length; i++)
		{
			player.emoji.emojis[i] = Hide(Child(player.emoji.gameObject, "Emoji_" + i, origin));
		}
		// One transform, in front of the whale's box (which ends at x 2), serves both the
		// FxSound_Event bone hook below and GameManager.headBone.
		Transform headBone = Child(whale, "HeadBone", new Vector3(3, 1, 0)).transform;
		SkinnedMeshRenderer whaleRender = Child(whale, "WhaleMesh", origin, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
		Material whaleMat = Mat("Whale");
		whaleRender.sharedMaterial = whaleMat;
		whaleRender.sharedMesh = new Mesh { name = "Bulky" };
		Child(whale, "Trail", new Vector3(-3, 0, 0), typeof(sinTrail));
		// The shadow gets the whale's transform as its parent field, set by hand after it has been
		// created as a child.
		Child(whale, "Shadow", origin, typeof(GetRotation)).GetComponent<GetRotation>().parent = whale.transform;
		FxSound_Event whaleFx = whale.GetComponent<FxSound_Event>();
		whaleFx.findpooler = true;
		whaleFx.soundSource = whale.GetComponent<AudioSource>();
		// The single hook plays one of the two Blow clips at the head bone, spawns Plouf_FX there
		// and shakes the camera.
		whaleFx.bonelist = new FxSound_Event.BoneHook[]
		{
			new FxSound_Event.BoneHook { bone = headBone, clips = Clips("Blow", 2), fxName = "Plouf_FX", camShake = true }
		};
		GameObject endPoint = Child(whale, "EndPoint", origin);

		// The main camera's rig follows the whale on x; the camera shakes inside it.
		GameObject rig = Obj("CameraRig", "Untagged", typeof(CameraScript));
		// The rig is a root with no parent, so this is a world position: 8 up and 70 back on z.
		rig.transform.position = new Vector3(0, 8, -70);
		rig.GetComponent<CameraScript>().offset = 25;
		// The camera sits at the rig's own position. Its tag is set on the next line because Child
		// takes no tag, and Unity's Camera.main looks for MainCamera.
		GameObject cam = Child(rig, "Main Camera", origin, typeof(Camera), typeof(Animator), typeof(CameraShaker), typeof(SImpleVignette));
		cam.tag = "MainCamera";
		cam.GetComponent<SImpleVignette>().curShader = Shader.Find("Hidden/SimpleVignette");
		// The cinematics controller is a root holding only an Animator; GameManager receives it as
		// cineController.
		Animator cinematics = Obj("CineController", "Untagged", typeof(Animator)).GetComponent<Animator>();

		// The sky.
		GameObject sky = Obj("TimeOfDay", "Untagged", typeof(TimeOfDay));
		TimeOfDay tod = sky.GetComponent<TimeOfDay>();
		// Every colour below is a four-entry array built by Phases, one shade per phase of the
		// day.
		tod.timeOfDay = Phases(140, 200, 255);
		tod.timeOfDayStormy = Phases(120, 130, 150);
		tod.waterColor = Phases(40, 140, 200);
		tod.waterColorStormy = Phases(50, 90, 110);
		tod.waterbottomColor = Phases(10, 60, 120);
		tod.waterbottomColorStormy = Phases(20, 40, 60);
		tod.deepWaterColor = Phases(5, 30, 70);
		tod.rimColor = Phases(200, 240, 255);
		tod.rimColorStormy = Phases(150, 160, 170);
		tod.sunColor = Phases(255, 240, 200);
		tod.sunShaftColor = Phases(255, 250, 220);
		tod.moonShaftColor = Phases(180, 200, 255);
		tod.squidRim = Phases(255, 150, 200);
		tod.moonColor = Phases(220, 230, 255);
		tod.rocksTOD = Phases(255, 255, 255);
		tod.CloudColor = Phases(255, 255, 255);
		tod.shadowColor = Phases(60, 80, 120);
		tod.lightsColor = Phases(255, 220, 150);
		tod.squidColor = Phases(230, 90, 140);
		tod.titleColor = Phases(255, 200, 60);
		tod.titleBottomColor = Phases(255, 120, 40);
		tod.titleTopColor = Phases(255, 240, 120);
		tod.WindowsColor = Phases(255, 220, 120);
		tod.mainCamera = cam;
		tod.player = whale;
		tod.sunRot = Child(sky, "SunRot", origin);
		tod.sunObj = Child(tod.sunRot, "Sun", new Vector3(0, 400, 900));
		tod.stars = Hide(Child(sky, "Stars", new Vector3(0, 0, 900), typeof(StarsRotation)));
		tod.moon = Hide(Child(sky, "Moon", new Vector3(0, 300, 900)));
		tod.rainbow = Hide(Child(sky, "Rainbow", origin));
		tod.shootingStar = Hide(Child(sky, "ShootingStar", new Vector3(0, 300, 900)));
		tod.rainFx = Particles(sky, "Rain", true);
		tod.stormFlashObj = Child(sky, "StormFlash", origin, typeof(Animator));
		tod.rainSource = Child(sky, "RainSource", origin, typeof(AudioSource)).GetComponent<AudioSource>();
		tod.thunderSource = Child(sky, "ThunderSource", origin, typeof(AudioSource)).GetComponent<AudioSource>();
		tod.rainSound = Clip("Rain");
		// The rain source is given its clip and set to loop here, so that playing it later needs
		// no further setup.
		tod.rainSource.clip = tod.rainSound;
		tod.rainSource.loop = true;
		tod.thunderSound = Clips("Thunder", 3);
		// Thunder effects come from the same FX pool that holds FXThunder.
		tod.thunderPool = fxPool;
		// The day cycle turns 1 / timeOfDaySpeed degrees per second of game time: a phase (72
		// degrees) in 12 s, a whole day in a minute.
		tod.timeOfDaySpeed = 1f / 6f;
		tod.waterMaterial = Mat("Water");
		tod.DeepWaterMaterial = Mat("DeepWater");
		tod.sunMaterial = Mat("Sun");
		tod.sunShaftMaterial = Mat("SunShaft");
		tod.moonShaftMaterial = Mat("MoonShaft");
		tod.starsMaterial = Mat("Stars");
		tod.rocksMaterial = Mat("Rocks");
		tod.sandMaterial = Mat("Sand");
		tod.boatMaterial = Mat("Boat");
		tod.weedMaterial = Mat("Weed");
		tod.moonMaterial = Mat("Moon");
		tod.cloudMaterial = Mat("Cloud");
		tod.woodMaterial = Mat("Wood");
		tod.titleMaterial = Mat("Title");
		tod.windowsMaterial = Mat("Windows");
		tod.fakeBG = Mat("FakeBG");
		tod.squidy = Mat("Squidy");

		// The user interface.
		GameObject canvas = Obj("Canvas", "Untagged", typeof(RectTransform), typeof(Animator), typeof(Navigation));
		Navigation nav = canvas.GetComponent<Navigation>();
		// The pause menu starts hidden, while the pause button stays visible and reaches
		// Navigation through PauseNav.nav.
		nav.pauseMenu = Hide(Ui(canvas, "PauseMenu"));
		GameObject pause = Ui(canvas, "Pause", typeof(PauseNav));
		pause.GetComponent<PauseNav>().nav = nav;
		// At the left, a new save's default; GameManager places it for a loaded save.
		pause.GetComponent<RectTransform>().localPosition = new Vector3(-533, -165, 0);
		GameObject startCounter = Ui(canvas, "StartCounter");
		// The countdown starts at "3". Its Animator, not the Text, is what GameManager receives as
		// startCountDown.
		Text countDown = Label(startCounter, "StartCountDown", "3", typeof(Animator));
		GameObject bossTitle = Hide(Label(canvas, "BossTitle", "", typeof(Animator)).gameObject);
		GameObject bossPV = Hide(Ui(canvas, "BossPV", typeof(Animator)));
		// The four heart images under BossPV become GameManager.bossPV, in child order.
		Image[] hearts = new Image[4];
		for (int i = 0; i < hearts.Length; i++)
		{
			hearts[i] = Ui(bossPV, "Heart_" + i, typeof(Image)).GetComponent<Image>();
		}
		GameObject endGame = Ui(canvas, "EndGame", typeof(Animator));
		GameObject tuto = Ui(canvas, "Tuto", typeof(Animator));
		StopTuto stopTuto = Ui(tuto, "StopTuto", typeof(StopTuto)).GetComponent<StopTuto>();

		// The game's managers.
		GameObject omObj = Off("ObstacleManager", "om", typeof(ObstacleManagerV2));
		ObstacleManagerV2 om = omObj.GetComponent<ObstacleManagerV2>();
		GameObject bgObj = Off("BackGroundManager", "Untagged", typeof(BackGround_ManagerV2));
		BackGround_ManagerV2 bg = bgObj.GetComponent<BackGround_ManagerV2>();
		// The GameManager's own AudioSource becomes its musicSource further down.
		GameObject gmObj = Obj("GameManager", "Untagged", typeof(AudioSource), typeof(GameManager));
		GameManager gm = gmObj.GetComponent<GameManager>();
		AchievementManagerV2 am = Obj("AchievementManager", "Untagged", typeof(AchievementManagerV2)).GetComponent<AchievementManagerV2>();

		// These distances are in the same units as the obstacle lengths above: the first spawn
		// comes at 250, and the gaps range from 60 to 140.
		om.startDistance = 250;
		om.minSpawnDistance = 60;
		om.maxSpawnDistance = 140;
		om.poolObstacleSE = superEasy;
		om.poolObstacleE = easy;
		om.poolObstacleM = medium;
		om.poolObstacleH = hard;
		om.poolIceFloe = iceFloes;
		om.poolLand = lands;
		om.poolCanon = canons;
		om.poolPickups = pickups;
		om.poolBoss = bosses;
		// The manager gets both the boss pool component and its GameObject.
		om.poolbossobj = bosses.gameObject;
		om.backGroundMngr = bg;
		om.bossText = bossTitle.GetComponent<Animator>();
		om.bossTxt = bossTitle.GetComponent<Text>();
		om.bossTextObj = bossTitle;
		// The boss heart image starts hidden, outside the BossPV group.
		om.bossHeartObj = Hide(Ui(canvas, "BossHeart", typeof(Image)));
		om.uiController = canvas.GetComponent<Animator>();
		stopTuto.obstMng = om;

		// The background manager gets the GameManager's GameObject, not the component.
		bg.player = whale;
		bg.gameManager = gmObj;
		bg.waterPlane = water;
		bg.underSeaLayer = underSea;
		bg.leapPool = leaps;
		bg.layer1 = layer1;
		bg.layer2 = layer2;
		bg.seaWeed = seaWeed;
		bg.birdsLayer = birds;
		bg.fishBoids = fishBoids;
		bg.underSeaStuff = underSeaStuff;

		gm.timeOfDayManager = sky;
		gm.playerCharacter = whale;
		gm.playerTransform = whale.transform;
		gm.mainCamera = cam;
		gm.cineController = cinematics;
		gm.musicSource = gmObj.GetComponent<AudioSource>();
		gm.gameMusic = Clip("GameMusic");
		gm.bossMusic = Clip("BossMusic");
		gm.ObstacleManager = omObj;
		gm.backGroundManager = bgObj;
		gm.nav = nav;
		gm.headBone = headBone;
		gm.skinedRender = whaleRender;
		gm.whaleMat = whaleMat;
		gm.endPoint = endPoint;
		gm.pause = pause;
		gm.startCounter = startCounter;
		gm.startCountDown = countDown.GetComponent<Animator>();
		// The score label starts as "0 m". GameManager keeps the GameObject, and for coins also
		// the Animator, rather than the Text.
		gm.Score = Label(canvas, "Score", "0 m", typeof(Animator)).gameObject;
		gm.coins = Label(canvas, "Coins", "0", typeof(Animator)).gameObject;
		gm.coinController = gm.coins.GetComponent<Animator>();
		gm.scorePanel = Label(canvas, "BestScorePanel", "0 m");
		gm.fadeObj = Ui(canvas, "FadeObj", typeof(Image));
		gm.Fade = Ui(canvas, "Fade", typeof(Animator));
		gm.reload = Hide(Ui(canvas, "Reload", typeof(Animator)));
		gm.bossPV = hearts;
		gm.bossPVCanva = bossPV;
		gm.bossPVAnimator = bossPV.GetComponent<Animator>();
		gm.endGameObj = endGame;
		gm.endgameController = endGame.GetComponent<Animator>();
		gm.finalScoreObj = Label(endGame, "FinalScore", "", typeof(Animator)).gameObject;
		gm.finalScoreController = gm.finalScoreObj.GetComponent<Animator>();
		gm.finalCoinsObj = Label(endGame, "FinalCoins", "").gameObject;
		gm.totalCoins = Label(endGame, "TotalCoins", "0");
		gm.bestScore = Hide(Ui(endGame, "BestScore", typeof(Image)));
		gm.coinBestScore = Hide(Ui(endGame, "CoinBestScore", typeof(Image)));
		gm.tapToContinue = Hide(Ui(endGame, "TapToContinue"));
		gm.tutoObj = tuto;
		gm.tutoController = tuto.GetComponent<Animator>();
		gm.tutoBreath = Hide(Ui(tuto, "TutoBreath"));
		gm.tutoCoin = Hide(Ui(tuto, "TutoCoin"));
		gm.tutoScore = Hide(Ui(tuto, "TutoScore"));
		// The tutorial group is hidden only after its children exist. TutoBreath, TutoCoin and
		// TutoScore were hidden one by one as well, so they stay hidden even when Tuto is shown.
		Hide(tuto);

		// The best-score mast out on the water, with its blinking light.
		GameObject mast = Obj("BestScoreMast", "Untagged");
		gm.bestScoreMast = mast;
		gm.mastText = Child(mast, "MastText", new Vector3(0, 12, 0), typeof(Text)).GetComponent<Text>();
		Child(mast, "MastLight", new Vector3(0, 10, 0), typeof(MeshRenderer), typeof(blinkingMesh));

		// Level objectives: distances in metres (levels 1, 8, 15, 17, 18, 21, 22, 23, 26, 29, 30
		// and the death windows of 10, 18 and 25), 360 degrees of sky for level 13, counters for
		// the rest; hats, mounts and bosses count once.
		am.objectivePopup = Ui(canvas, "ObjectivePopup", typeof(Animator)).GetComponent<Animator>();
		// Each row is {index into achievementList, goal}; no index appears twice. For example, {
		// 38, 360 } sets achievementList[38].goal to 360.
		int[,] goals =
		{
			{ 0, 500 }, { 21, 1500 }, { 27, 900 }, { 42, 2500 }, { 48, 1000 }, { 51, 2200 }, { 53, 2000 },
			{ 60, 3000 }, { 65, 2000 }, { 68, 5000 }, { 72, 3500 }, { 75, 4000 }, { 84, 3000 }, { 88, 5000 },
			{ 38, 360 }, { 18, 2 }, { 24, 3 }, { 41, 5 }, { 46, 3 }, { 61, 3 }, { 74, 10 }, { 77, 5 }, { 83, 5 },
			{ 11, 1 }, { 14, 1 }, { 25, 1 }, { 29, 1 }, { 34, 1 }, { 43, 1 }, { 44, 1 }, { 57, 1 }, { 59, 1 },
			{ 62, 1 }, { 67, 1 }, { 78, 1 }, { 79, 1 }, { 87, 1 }, { 89, 1 }
		};
		// Every entry first gets a default goal that cycles from 1 to 10: index 0 gives 1, 9 gives
		// 10, 10 gives 1 and 23 gives 4. The list must already hold at least 90 entries, since the
		// table reaches index 89, or this throws IndexOutOfRangeException.
		for (int i = 0; i < am.achievementList.Length; i++)
		{
			am.achievementList[i].goal = 1 + i % 10;
		}
		// This runs after the defaults, so the table overwrites them, and entry 0 ends with 500
		// rather than 1.
		for (int i = 0; i < goals.GetLength(0); i++)
		{
			am.achievementList[goals[i, 0]].goal = goals[i, 1];
		}

		// Roots activate in the order they were created: the pools, then the whale, camera rig,
		// CineController, sky, canvas, GameManager, AchievementManager and mast. Objects made with
		// Off never joined the list, so prefabs and the two managers stay inactive.
		foreach (GameObject root in roots)
		{
			root.SetActive(true);
		}

		scene.gameManager = gm;
		scene.player = player;
		scene.stopTuto = stopTuto;
		scene.obstacleManager = om;
		scene.backGroundManager = bg;
		scene.timeOfDay = tod;
		scene.achievements = am;
		scene.navigation = nav;
		return scene;
	}

	// A root object of the scene, filled in while inactive and activated at the end of Load.
	static GameObject Obj(string name, string tag, params Type[] components)
	{
		// Obj needs Load to have created roots first; otherwise roots.Add throws
		// NullReferenceException.
		GameObject go = Off(name, tag, components);
		roots.Add(go);
		return go;
	}

	// A root object that stays inactive: a prefab, or a manager something else activates.
	static GameObject Off(string name, string tag, params Type[] components)
	{
		GameObject go = new GameObject(name);
		// The object is deactivated before any component is added, so no Awake runs while its
		// fields are still blank.
		go.SetActive(false);
		go.tag = tag;
		foreach (Type type in components)
		{
			go.AddComponent(type);
		}
		return go;
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition, params Type[] components)
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so the given position is taken relative to the
		// parent. A child stays active itself but is inactive in the hierarchy while its root is.
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		foreach (Type type in components)
		{
			go.AddComponent(type);
		}
		return go;
	}

	static GameObject Hide(GameObject go)
	{
		// This clears only the object's own active flag, so it stays hidden even after its root is
		// activated. It returns the object so calls can be chained.
		go.SetActive(false);
		return go;
	}

	// A user interface element: a RectTransform and the given components.
	static GameObject Ui(GameObject parent, string name, params Type[] components)
	{
		// The RectTransform is added before the caller's components.
		GameObject go = Child(parent, name, origin, typeof(RectTransform));
		foreach (Type type in components)
		{
			go.AddComponent(type);
		}
		return go;
	}

	static Text Label(GameObject parent, string name, string text, params Type[] components)
	{
		// The Text is added after the given components, such as an Animator.
		Text label = Ui(parent, name, components).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static PoolingSystem Pool(string name, string tag, params GameObject[] prefabs)
	{
		PoolingSystem pool = Obj(name, tag, typeof(PoolingSystem)).GetComponent<PoolingSystem>();
		// Each prefab is wrapped in a PoolingItem with only prefab set; the item's other fields
		// keep their defaults.
		pool.poolingItems = Array.ConvertAll(prefabs, prefab => new PoolingItem { prefab = prefab });
		return pool;
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		return box;
	}

	// A particle system under parent that waits to be played.
	static ParticleSystem Particles(GameObject parent, string name, bool loop)
	{
		ParticleSystem system = Child(parent, name, origin, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		// With playOnAwake off, activating the parent does not start the system.
		system.playOnAwake = false;
		system.loop = loop;
		return system;
	}

	// An effect that plays once when pooled in and goes back to its pool when done.
	static GameObject Effect(string name, float duration)
	{
		GameObject go = Off(name, "Untagged", typeof(ParticleSystem), typeof(Fx_Autodestruct));
		ParticleSystem system = go.GetComponent<ParticleSystem>();
		system.loop = false;
		// The system plays once, for duration seconds.
		system.duration = duration;
		return go;
	}

	// An obstacle prefab spanning size along x from its position; what the whale hits (the middle
	// quarter) stands from bottom to top. Pickups go 15 past its end. It goes back to its pool once
	// the whale is 150 past its end.
	static GameObject Obstacle(string name, float size, float bottom, float top, bool pickupSpawner)
	{
		// Rock_01 (size 20, bottom −2, top 2) gets a destroyDistance of 170 and a box centred at
		// (10, 0, 0), 5 × 4 × 30, spanning x 7.5 to 12.5. Its pickup spawner sits at x 35.
		GameObject go = Off(name, "Untagged", typeof(ObstacleModule), typeof(BackGround_Module));
		ObstacleModule module = go.GetComponent<ObstacleModule>();
		module.boundSize = size;
		go.GetComponent<BackGround_Module>().destroyDistance = size + 150;
		Box(go, new Vector3(size / 2, (bottom + top) / 2, 0), new Vector3(size / 4, top - bottom, 30));
		if (pickupSpawner)
		{
			module.pickupSpawner = Child(go, "PickupSpawner", new Vector3(size + 15, 0, 0)).transform;
		}
		return go;
	}

	static GameObject Pickup(string name, string tag)
	{
		// A pickup's BackGround_Module keeps its default destroyDistance.
		GameObject go = Off(name, tag, typeof(BackGround_Module));
		Box(go, origin, new Vector3(6, 12, 30));
		return go;
	}

	// A background tile, pooled again once the whale is 300 past it.
	static GameObject Tile(string name)
	{
		// Tiles get no collider here; Load adds boxes to the ice and leap tiles itself.
		GameObject go = Off(name, "Untagged", typeof(BackGround_Module));
		go.GetComponent<BackGround_Module>().destroyDistance = 300;
		return go;
	}

	// Scenery at a random scale.
	static GameObject Scenery(string name, params Type[] components)
	{
		GameObject go = Off(name, "Untagged", components);
		// BackGround_Module is added here after the caller's types, so passing it in components
		// would give the object a second one.
		BackGround_Module module = go.AddComponent<BackGround_Module>();
		module.rescale = true;
		module.scaleMin = 0.8f;
		module.scaleMax = 1.3f;
		return go;
	}

	static GameObject Pelican()
	{
		// The pelican is a prefab for Pelican_Pool, with a trigger sphere of radius 2.
		GameObject go = Off("SimplePelican", "Untagged", typeof(Animator), typeof(AudioSource), typeof(SphereCollider), typeof(Pelican), typeof(BackGround_Module));
		go.GetComponent<SphereCollider>().radius = 2;
		Pelican pelican = go.GetComponent<Pelican>();
		pelican.scaredDistance = 60;
		pelican.sound = go.GetComponent<AudioSource>();
		pelican.soundClip = Clips("Pelican", 2);
		pelican.featherFx = Child(go, "Feathers", origin);
		pelican.foamFx = Child(go, "Foam", origin);
		pelican.rootTransform = Child(go, "Root", origin).transform;
		// The ragdoll sits under Root as both the pelican's only Rigidbody and its floating body.
		// It starts kinematic, and its splash plays through the pelican's own AudioSource.
		GameObject ragdoll = Child(pelican.rootTransform.gameObject, "Ragdoll", origin, typeof(Rigidbody), typeof(Archimede));
		Rigidbody body = ragdoll.GetComponent<Rigidbody>();
		body.isKinematic = true;
		pelican.rb = new Rigidbody[] { body };
		Archimede floater = ragdoll.GetComponent<Archimede>();
		floater.rb = body;
		floater.forceMin = 100;
		floater.forceMax = 300;
		floater.torqueMin = 10;
		floater.torqueMax = 50;
		floater.waterDrag = 5;
		floater.splashSounds = Clips("PelicanSplash", 1);
		floater.ragDollSource = pelican.sound;
		pelican.floaterScript = floater;
		return go;
	}

	static GameObject Seagull()
	{
		// The seagull's 4 × 2 × 4 box sits at its pivot, and it flies at speed 10.
		GameObject go = Off("SimpleSeagull", "Untagged", typeof(AudioSource), typeof(SimpleSeagull), typeof(BackGround_Module));
		Box(go, origin, new Vector3(4, 2, 4));
		SimpleSeagull gull = go.GetComponent<SimpleSeagull>();
		gull.speed = 10;
		gull.soundSource = go.GetComponent<AudioSource>();
		gull.soundClip = Clip("Seagull");
		gull.seagullVisual = Child(go, "Visual", origin, typeof(Animator), typeof(SkinnedMeshRenderer), typeof(TextureVariation));
		gull.seagullVisual.GetComponent<SkinnedMeshRenderer>().sharedMaterial = Mat("Seagull");
		TextureVariation variation = gull.seagullVisual.GetComponent<TextureVariation>();
		// The visual gets two textures and two colours; changeColor turns on the colour variation.
		variation.textureVar = new Texture[] { new Texture { name = "Seagull_A" }, new Texture { name = "Seagull_B" } };
		variation.colorVar = new Color32[] { new Color32(255, 255, 255, 255), new Color32(220, 220, 230, 255) };
		variation.changeColor = true;
		// The ragdoll starts kinematic and is also the only entry of rbs.
		gull.ragDoll = Child(go, "Ragdoll", origin, typeof(Rigidbody));
		gull.rb = gull.ragDoll.GetComponent<Rigidbody>();
		gull.rb.isKinematic = true;
		gull.rbs = new Rigidbody[] { gull.rb };
		return go;
	}

	// Squidy comes up behind the whale and keeps pace offset ahead of it; its tentacle ("Squid")
	// reaches into the whale's lane, where its minions are placed.
	static GameObject Squidy()
	{
		// Squidy keeps pace 60 ahead of the whale through ParentPositionOnly, which followscript
		// points at.
		GameObject go = Off("Squidy", "Untagged", typeof(Animator), typeof(AudioSource), typeof(ParentPositionOnly), typeof(Squidy));
		go.GetComponent<ParentPositionOnly>().offset = 60;
		Squidy squidy = go.GetComponent<Squidy>();
		squidy.autoStart = true;
		squidy.squidyAnimatorControler = go.GetComponent<Animator>();
		squidy.squidySource = go.GetComponent<AudioSource>();
		squidy.followscript = go.GetComponent<ParentPositionOnly>();
		squidy.splashStart = Particles(go, "SplashStart", false);
		squidy.foam = Particles(go, "Foam", true);
		squidy.splashes = Particles(go, "Splashes", true);
		squidy.splashes02 = Particles(go, "Splashes02", true);
		squidy.bubbles = Particles(go, "Bubbles", true);
		squidy.splashHit = Particles(go, "SplashHit", false);
		squidy.eyeR = Child(go, "EyeR", new Vector3(2, 8, 0)).transform;
		squidy.eyeL = Child(go, "EyeL", new Vector3(-2, 8, 0)).transform;
		squidy.visual = Child(go, "Visual", origin);
		squidy.uiUp = Child(go, "UiUp", origin);
		squidy.uiDwn = Child(go, "UiDown", origin);
		// The tentacle sits 5 down and 110 back on z. Its "Squid" tag and 10 × 10 × 20 box are set
		// right after creation.
		GameObject tentacle = Child(go, "Tentacle", new Vector3(0, -5, -110), typeof(TrailRenderer));
		tentacle.tag = "Squid";
		Box(tentacle, origin, new Vector3(10, 10, 20));
		squidy.trail = tentacle.GetComponent<TrailRenderer>();
		squidy.squidyHit = Clip("SquidyHit");
		squidy.squidyStop = Clip("SquidyStop");
		squidy.whooshSounds = Clips("Whoosh", 2);
		// This must match the name of the minion prefab built in Load.
		squidy.minion = new string[] { "Squidy_Minion" };
		return go;
	}

	// The alien hovers over the whale; the whale hits it by leaping into it.
	static GameObject Alien()
	{
		GameObject go = Off("Alien", "Untagged", typeof(Animator), typeof(AudioSource), typeof(ParentPositionOnly), typeof(Boss_Alien));
		// The box is centred 7 above the pivot and is 4 high, so it spans y 5 to 9.
		Box(go, new Vector3(0, 7, 0), new Vector3(8, 4, 30));
		Boss_Alien alien = go.GetComponent<Boss_Alien>();
		alien.autoStart = true;
		alien.alienController = go.GetComponent<Animator>();
		alien.sound = go.GetComponent<AudioSource>();
		alien.followscript = go.GetComponent<ParentPositionOnly>();
		alien.laserBeam = Particles(go, "LaserBeam", true);
		alien.laserCharge = Particles(go, "LaserCharge", false);
		alien.laserSound = Clips("Laser", 3);
		alien.charge = Clip("Charge");
		alien.idleHalo = Child(go, "IdleHalo", origin);
		alien.AttackHalo = Child(go, "AttackHalo", origin);
		alien.hint = Hide(Child(go, "Hint", origin));
		alien.fakeLightMat = Mat("AlienFakeLight");
		alien.lightMat = Mat("AlienLight");
		// The alien's light has two colours, a green and a red.
		alien.lightColor = new Color32[] { new Color32(120, 255, 160, 255), new Color32(255, 60, 60, 255) };
		return go;
	}

	// A boss that passes by without danger, keeping pace offset ahead of the whale.
	static GameObject NoDanger(string name, float offset)
	{
		GameObject go = Off(name, "Untagged", typeof(Animator), typeof(AudioSource), typeof(ParentPositionOnly), typeof(Boss_NoDanger));
		// The name also names the clips: NoDanger("Craby", 30) gives Craby_0 and Craby_1, and
		// keeps Craby 30 ahead.
		go.GetComponent<ParentPositionOnly>().offset = offset;
		Boss_NoDanger boss = go.GetComponent<Boss_NoDanger>();
		boss.autoStart = true;
		boss.alienController = go.GetComponent<Animator>();
		boss.bossSound = Clips(name, 2);
		boss.engineParticle = Particles(go, "Engine", true);
		return go;
	}

	// Four phases of a colour, as TimeOfDay blends them: day, dusk, night, dawn.
	static Color32[] Phases(byte r, byte g, byte b)
	{
		// Phases(140, 200, 255) gives day (140, 200, 255), dusk (140, 120, 114), night (21, 36,
		// 89) and dawn (140, 150, 178).
		return new Color32[] { Shade(r, g, b, 1f, 1f, 1f), Shade(r, g, b, 1f, 0.6f, 0.45f), Shade(r, g, b, 0.15f, 0.18f, 0.35f), Shade(r, g, b, 1f, 0.75f, 0.7f) };
	}

	static Color32 Shade(byte r, byte g, byte b, float kr, float kg, float kb)
	{
		// The byte cast truncates rather than rounds: 255 × 0.45 = 114.75 becomes 114. Every
		// factor is at most 1, so no channel overflows, and alpha is always 255.
		return new Color32((byte)(r * kr), (byte)(g * kg), (byte)(b * kb), 255);
	}

	// Blank placeholders for the art, which is not here.
	static Material Mat(string name)
	{
		// Every material uses the Standard shader and differs only by name.
		return new Material(Shader.Find("Standard")) { name = name };
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	static AudioClip[] Clips(string name, int count)
	{
		// Names run from 0 to count − 1, so Clips("Splash", 2) gives Splash_0 and Splash_1, and a
		// count of 0 gives an empty array.
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++)
		{
			clips[i] = Clip(name + "_" + i);
		}
		return clips;
	}
}
