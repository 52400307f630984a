/*
 * Drives a single run of the game. Awake loads the saved progress, or writes defaults for a new
 * save. Start looks up components, applies the chosen mount's perks, launches the StartCount
 * coroutine and sets up two timers: ScoreMeter every 0.16 s and ObjectivCheck every 3 s.
 * ScoreMeter turns the player's position into the whole-metre distance that ObjectivCheck compares
 * with per-level achievement goals in AchievementManagerV2. Once CheckEndGame sees the player
 * dead, EndGame freezes the score, adds this run's coins and distance to the saved totals, stores
 * new bests and reports progress through Social. Several music coroutines share one volume field.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Prime31;
using System;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class GameManager : MonoBehaviour 
{

	/// <summary>
	/// Filled lazily by Instance; stays null until the first access finds a GameManager in the
	/// scene.
	/// </summary>
	static GameManager instance;

	public GameObject fadeObj;
	public bool gameStarted, isDead, playMusic = true;
	public GameObject timeOfDayManager;
	TimeOfDay tod;
	public GameObject playerCharacter, mainCamera;
	public GameObject Score, coins;
	public Text scorePanel;
	public Animator startCountDown;
	public GameObject Fade, pause, reload;
	public Animator coinController;
	public GameObject backGroundManager, ObstacleManager;
	public ObstacleManagerV2 obstMngr;
	public GameObject splash, endPoint, bestScore, coinBestScore;
	public Text totalCoins;
	public Animator cineController;
	public AudioSource musicSource;
	string language = LocalizationText.GetLanguage();
	public Navigation nav;

	//Save Variables
	public int savedScore, coinCounter, globalCoinCounter;
	int coinCounterTemp;
	public Animator reloadAnim;
	public bool endGame;
	public Animator fade;
	Animator blur, scoreFade;
	Text score;

	public Transform headBone;
	string hatName = "Pirate_Hat";
	Text coinsTxt;
	public GameObject endGameObj;
	public GameObject finalScoreObj;
	Text finalScoreTxt;
	public GameObject finalCoinsObj;
	Text finalCoinsText;
	public Animator endgameController, tutoController;
	public GameObject tutoObj, tutoBreath, tutoCoin, tutoScore, tapToContinue, startCounter;
	public Animator finalScoreController;
	Text countDownText;
	public int distance;
	public bool controlOn;
	public Transform playerTransform;
	CameraScript camscript;
	Transform endPointTransform;
	bool activate = true, desActivate;

	/// <summary>
	/// Shared by every fade coroutine. It starts at 0, so MusicFadeIn at Start raises the music
	/// from silence.
	/// </summary>
	float volume;
	public AudioClip gameMusic, bossMusic;
	/// <summary>
	/// Phase flag for the boss fades: false while fading out, true while fading back in, false
	/// again once a fade ends.
	/// </summary>
	bool playBossMusic;

	string mountName = "Bulky";

	/// <summary>
	/// Best coin count from a single run, loaded in LoadSave and compared with coinCounter in
	/// EndGame.
	/// </summary>
	int GameCoinsScore;

	public int endDistance;

	public SkinnedMeshRenderer skinedRender;
	public Material whaleMat;

	Texture whaleTex;

	/// <summary>
	/// A zero-second wait resumes the coroutine on a later frame. Both wait objects are reused by
	/// every yield that names them.
	/// </summary>
	WaitForSeconds wait01 = new WaitForSeconds(0f);
	WaitForSeconds wait02 = new WaitForSeconds(0.1f);

	public bool firstRun;

	public GameObject bestScoreMast;
	public Text mastText;

	public bool isIpad;

	public bool getScore;

	float temp;

	/// <summary>
	/// Level 23 progress stored before this run; ObjectivCheck adds the current distance to it.
	/// </summary>
	int tempComp;

	public Image [] bossPV;

	public GameObject bossPVCanva;

	public Animator bossPVAnimator;

	public bool pc;
	/// <summary>
	/// Lifetime totals kept in the save; this run's distance is added to globalDistanceCounter in
	/// EndGame.
	/// </summary>
	int globalDistanceCounter;
	int globalFlyCounter;

	bool pauseLeft = true;

	public bool raterDone;

	/// <summary>
	/// Saved revision counter, raised by one at the end of every run in UpdateSaveRevision.
	/// </summary>
	public int saveRev;

	bool icloud = true;

	/// <summary>
	/// Loaded from the save and passed to the obstacle manager in Start.
	/// </summary>
	[HideInInspector]
	public bool bossAttack;

	// create an instance of GameManager
	public static GameManager Instance
	{
		// Looks the manager up once with FindObjectOfType and caches it; if the scene has none, it
		// returns null.
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(GameManager)) as GameManager;
			}
			return instance;
		}
	}

	//at the first frame
	void Awake ()
	{
		// LoadSave runs in Awake, so hatName, mountName, firstRun and bossAttack already hold
		// saved values when Start reads them.
		language = LocalizationText.GetLanguage();
		LoadSave();

		// Any device model string containing "iPad" sets the flag.
		if(SystemInfo.deviceModel.Contains("iPad"))
		{
			isIpad = true;
		}
		else
		{
			isIpad = false;
		}
	}

	// Use this for initialization
	void Start () 
	{
		GC.Collect ();

		AudioListener.pause = false; 

		// vSyncCount must be 0 for Unity to honour targetFrameRate, so the cap of 60 applies.
		Application.targetFrameRate = 60;

		QualitySettings.vSyncCount = 0;

		obstMngr = ObstacleManager.GetComponent<ObstacleManagerV2> ();

		endPointTransform = endPoint.GetComponent<Transform> ();
	
		tod = timeOfDayManager.GetComponent<TimeOfDay> ();
		blur = mainCamera.GetComponent<Animator> ();
		scoreFade = Score.GetComponent<Animator> ();


		// Arms CheckEndGame so that EndGame can start exactly once.
		endGame = true;

		fade = Fade.GetComponent<Animator> ();
		reloadAnim = reload.GetComponent<Animator> ();

		score = Score.GetComponent<Text> ();

		coinsTxt = coins.GetComponent<Text> ();

		camscript = mainCamera.GetComponent<CameraScript> ();

		finalScoreTxt = finalScoreObj.GetComponent<Text> ();
		finalCoinsText = finalCoinsObj.GetComponent<Text> ();
		countDownText = startCountDown.GetComponent<Text> ();

		GooglePlayGames.PlayGamesPlatform.Activate ();
	

		// On a first run, obstacle spawning is off and the tutorial panels are shown.
		if (firstRun)
		{
			obstMngr.spawnObstacle = false;
			tutoObj.SetActive (true);tutoBreath.SetActive (true);tutoCoin.SetActive (true);tutoScore.SetActive (true);
			PlayerScript.Instance.tuto = true;
		}

		// Started by name, which lets the coroutines stop themselves with StopCoroutine by name.
		StartCoroutine ("StartCount");
		StartCoroutine ("MusicFadeIn");

		// ScoreMeter starts 0.1 s in and repeats every 0.16 s; ObjectivCheck starts 1 s in and
		// repeats every 3 s.
		InvokeRepeating ("ScoreMeter", 0.1f, 0.16f);
		InvokeRepeating ("ObjectivCheck", 1f, 3f);

		ImportHat ();
		ImportMount ();

		BestScoreMast ();

		// Mount perks: Sharky gets a dive capacity of 5, Grumpy an extra life, and Daisy both.
		if (mountName == "Sharky")
		{
			PlayerScript.Instance.divecapacity = 5;
		}

		if(mountName == "Grumpy")
		{
			PlayerScript.Instance.extraLife = true;
		}

		if (mountName == "Daisy")
		{
			PlayerScript.Instance.divecapacity = 5;
			PlayerScript.Instance.extraLife = true;
		}

		if (bossAttack)
		{
			obstMngr.bossAttack = true;
		}

		// Boss levels are 5, 10, 15, 20 and 30; every other level leaves bossLevel false.
		int level = AchievementManagerV2.Instance.level;
		obstMngr.bossLevel = level == 5 || level == 10 || level == 15 || level == 20 || level == 30;
	}

	/// <summary>
	/// Checks only the objective for the current level. Most objectives copy distance into
	/// completion while the player is alive and unlock once it reaches the goal; an unlock calls
	/// IngameObjValidation and then CheckAchievements.
	/// </summary>
	public void ObjectivCheck()
	{

		if (AchievementManagerV2.Instance.level <= 10)
		{
			//LEVEL 1 - Bulky - Flight Tutorial
			if (AchievementManagerV2.Instance.level == 1)
			{		
				if (!AchievementManagerV2.Instance.achievementList[0].unlocked && !isDead)
				{
					AchievementManagerV2.Instance.achievementList[0].completion = distance;

					if(distance >= AchievementManagerV2.Instance.achievementList[0].goal)
					{
						AchievementManagerV2.Instance.achievementList[0].unlocked = true;
						AchievementManagerV2.Instance.IngameObjValidation(0);				
						AchievementManagerV2.Instance.CheckAchievements();
					}
				}
			}

			//LEVEL 8 - Sharky - Whale Wave
			if (AchievementManagerV2.Instance.level == 8 && !isDead)
			{
				if (!AchievementManagerV2.Instance.achievementList[21].unlocked && !isDead)
				{
					AchievementManagerV2.Instance.achievementList[21].completion = distance;

					if(distance >= AchievementManagerV2.Instance.achievementList[21].goal)
					{
						AchievementManagerV2.Instance.achievementList[21].unlocked = true;
						AchievementManagerV2.Instance.IngameObjValidation(21);				
						AchievementManagerV2.Instance.CheckAchievements();
					}
				}
			}

			//LEVEL 10 - Grumpy ? - Stroll in the woods
			if (AchievementManagerV2.Instance.level == 10 && !AchievementManagerV2.Instance.achievementList[27].unlocked)
			{			
				// Checked only after death: a run ending at 850 m unlocks it, while one ending at
				// 950 m only records 950 as completion.
				if (isDead)
				{
					AchievementManagerV2.Instance.achievementList[27].completion = distance;
					//700-900 meters
					if (distance >= 700 && distance <= 900)
					{
						AchievementManagerV2.Instance.achievementList[27].unlocked = true;
						AchievementManagerV2.Instance.IngameObjValidation(27);				
						AchievementManagerV2.Instance.CheckAchievements();
					}
				}
			}
		}

		if (AchievementManagerV2.Instance.level > 10 && AchievementManagerV2.Instance.level < 20)
		{
			//LEVEL 12 - Sharky - Beat your best score !!
			if (AchievementManagerV2.Instance.level == 12)
			{
				if (!AchievementManagerV2.Instance.achievementList[33].unlocked && !isDead)
				{		
					// The goal is the saved best score, so the objective unlocks as soon as the
					// live distance equals or passes it.
					AchievementManagerV2.Instance.achievementList[33].goal = savedScore;

					if (distance >= savedScore)
					{
						AchievementManagerV2.Instance.achievementList[33].unlocked = true;
						AchievementManagerV2.Instance.IngameObjValidation(33);				
						AchievementManagerV2.Instance.CheckAchievements();
					}
				}
			}

			//LEVEL 18 - Sharky - Killer blow ?!
			if (AchievementManagerV2.Instance.level == 18 && isDead && !AchievementManagerV2.Instance.achievementList[51].unlocked)
			{
				// Death window: dying at 2100 m unlocks it, dying at 2300 m does not.
				AchievementManagerV2.Instance.achievementList[51].completion = distance;

				if (distance >= 2000 && distance <= 2200)
				{
					AchievementManagerV2.Instance.achievementList[51].unlocked = true;
					AchievementManagerV2.Instance.IngameObjValidation(51);
					AchievementManagerV2.Instance.CheckAchievements();
				}
			}

			//LEVEL 17 - Sharky or Whale - Axiom Furies
			if (AchievementManagerV2.Instance.level == 17 && !AchievementManagerV2.Instance.achievementList[48].unlocked && !isDead && coinCounter == 0)
			{
				// Reached only while coinCounter is 0, so picking up any coin stops further
				// progress this run.
				AchievementManagerV2.Instance.achievementList[48].completion = distance; 

				if (distance >= AchievementManagerV2.Instance.achievementList[48].goal)
				{
					AchievementManagerV2.Instance.achievementList[48].unlocked = true;
					AchievementManagerV2.Instance.IngameObjValidation(48);
					AchievementManagerV2.Instance.CheckAchievements();
				}
			}

			//LEVEL 15 - Grumpy - Very foggy in the cave
			if (AchievementManagerV2.Instance.level == 15 && !AchievementManagerV2.Instance.achievementList[42].unlocked && !isDead)
			{
				AchievementManagerV2.Instance.achievementList[42].completion = distance;
				
				if (distance >= AchievementManagerV2.Instance.achievementList[42].goal)
				{
					AchievementManagerV2.Instance.achievementList[42].unlocked = true;
					AchievementManagerV2.Instance.IngameObjValidation(42);
					AchievementManagerV2.Instance.CheckAchievements();
				}
			}

			//LEVEL 18 - JOLLY - Because i can
			if (AchievementManagerV2.Instance.level == 18 && !AchievementManagerV2.Instance.achievementList[53].unlocked && !isDead && PlayerScript.Instance.buoyCounter == 0)
			{
				// Requires PlayerScript's buoyCounter to still be 0.
				AchievementManagerV2.Instance.achievementList[53].completion = distance;
				
				if (distance >= AchievementManagerV2.Instance.achievementList[53].goal)
				{
					AchievementManagerV2.Instance.achievementList[53].unlocked = true;
					AchievementManagerV2.Instance.IngameObjValidation(53);
					AchievementManagerV2.Instance.CheckAchievements();
				}
			}
		}

		if (AchievementManagerV2.Instance.level > 20)
		{
			//LEVEL 21 - JOLLY - Wait and see
			if (AchievementManagerV2.Instance.level == 21 && !AchievementManagerV2.Instance.achievementList[60].unlocked && !isDead)
			{
				AchievementManagerV2.Instance.achievementList[60].completion = distance;
				
				if (distance >= AchievementManagerV2.Instance.achievementList[60].goal)
				{
					AchievementManagerV2.Instance.achievementList[60].unlocked = true;
					AchievementManagerV2.Instance.IngameObjValidation(60);
					AchievementManagerV2.Instance.CheckAchievements();
				}
			}

			//LEVEL 22 - Grumpy - No coins in the cave

			if (AchievementManagerV2.Instance.level == 22 && !AchievementManagerV2.Instance.achievementList[65].unlocked && !isDead)
			{
				// Completion keeps updating, but the unlock also needs bonusCounter to be 0 at the
				// moment the goal is reached.
				AchievementManagerV2.Instance.achievementList[65].completion = distance;
				
				if (distance >= AchievementManagerV2.Instance.achievementList[65].goal && PlayerScript.Instance.bonusCounter == 0)
				{
					AchievementManagerV2.Instance.achievementList[65].unlocked = true;
					AchievementManagerV2.Instance.IngameObjValidation(65);
					AchievementManagerV2.Instance.CheckAchievements();
				}
			}

			//LEVEL 23 - SHARKY - Route 66 sangoku soha
			if (AchievementManagerV2.Instance.level == 23)
			{
				if (!AchievementManagerV2.Instance.achievementList[68].unlocked && !isDead)
				{
					// Progress adds up across runs: with 3000 stored in tempComp and 1200 m this
					// run, completion becomes 4200.
					AchievementManagerV2.Instance.achievementList[68].completion = (tempComp + distance); 
					
					if (AchievementManagerV2.Instance.achievementList[68].completion >= AchievementManagerV2.Instance.achievementList[68].goal)
					{
						AchievementManagerV2.Instance.achievementList[68].unlocked = true;
						AchievementManagerV2.Instance.IngameObjValidation(68);
						AchievementManagerV2.Instance.CheckAchievements();
					}
				}
			}

			//LEVEL 25 - GRUMPY - Is it me you're looking for ?
			if (AchievementManagerV2.Instance.level == 25 && !AchievementManagerV2.Instance.achievementList[72].unlocked)
			{
				if (isDead)
				{
					AchievementManagerV2.Instance.achievementList[72].completion = distance;
					
					// Death window: unlocks only when the run ends between 3400 and 3500 m
					// inclusive.
					if (distance >= 3400 && distance <= 3500)
					{
						AchievementManagerV2.Instance.achievementList[72].unlocked = true;
						AchievementManagerV2.Instance.IngameObjValidation(72);
						AchievementManagerV2.Instance.CheckAchievements();
					}
				}
			}

			//LEVEL 26 - GRUMPY - Wipeout
			if (AchievementManagerV2.Instance.level == 26 && !isDead && !AchievementManagerV2.Instance.achievementList[75].unlocked)
			{
				if (!AchievementManagerV2.Instance.achievementList[75].unlocked && !isDead)
				{
					AchievementManagerV2.Instance.achievementList[75].completion = distance; 
					
					if (distance >= AchievementManagerV2.Instance.achievementList[75].goal)
					{
						AchievementManagerV2.Instance.achievementList[75].unlocked = true;
						AchievementManagerV2.Instance.IngameObjValidation(75);
						AchievementManagerV2.Instance.CheckAchievements();
					}
				}
			}

			//LEVEL 29 - Daisy - Second Lemon
			if (AchievementManagerV2.Instance.level == 29 && !AchievementManagerV2.Instance.achievementList[84].unlocked && !isDead && PlayerScript.Instance.groundedCounter == 0)
			{
				// Requires PlayerScript's groundedCounter to still be 0.
				AchievementManagerV2.Instance.achievementList[84].completion = distance;

				if (distance >= AchievementManagerV2.Instance.achievementList[84].goal)
				{
					AchievementManagerV2.Instance.achievementList[84].unlocked = true;
					AchievementManagerV2.Instance.IngameObjValidation(84);
					AchievementManagerV2.Instance.CheckAchievements();
				}
			}

			//LEVEL 30 - Grumpy - Grumpy
			if (AchievementManagerV2.Instance.level == 30 && !AchievementManagerV2.Instance.achievementList[88].unlocked && !isDead)
			{
				AchievementManagerV2.Instance.achievementList[88].completion = distance;

				if (distance >= AchievementManagerV2.Instance.achievementList[88].goal)
				{
					AchievementManagerV2.Instance.achievementList[88].unlocked = true;
					AchievementManagerV2.Instance.IngameObjValidation(88);
					AchievementManagerV2.Instance.CheckAchievements();
				}
			}

		}

	}

	/// <summary>
	/// Start-of-run timeline: music starts at once; after 0.1 s level 23 progress is captured and
	/// obstacles turn on; at 1.6 s the countdown plays; at 4.1 s scoring and the background start;
	/// a second later the best score is reported, then the hat and mount achievements are checked.
	/// </summary>
	IEnumerator StartCount()
	{
		CheckBossGameCenter ();

		if (!playMusic)
		{
			musicSource.enabled = false;
		}
		else
		{
			musicSource.enabled = true;
			musicSource.clip = gameMusic;
			musicSource.Play();
		}

		yield return wait02;

		// Captures the stored level 23 completion once per run, before ObjectivCheck starts adding
		// distance to it.
		if (AchievementManagerV2.Instance.level == 23)
		{
			if (!AchievementManagerV2.Instance.achievementList[68].unlocked)
			{
				tempComp = AchievementManagerV2.Instance.achievementList[68].completion;
			}
		}

		checkDistanceGameCenter ();

		this.ObstacleManager.SetActive(true);

		yield return new WaitForSeconds (1.5f);
		startCountDown.SetBool ("Count", true);
		yield return new WaitForSeconds (2.5f);
		// Until this point ScoreMeter does nothing, so distance stays 0 during the countdown.
		getScore = true;
		gameStarted = true;
		fadeObj.SetActive (false);
		backGroundManager.SetActive (true);

		yield return new WaitForSeconds (1f);
		// Reports the saved best, not this run's score; EndGame reports a new best later.
		Social.ReportScore (savedScore, "LEADERBOARD_BEST_DISTANCE_ID", delegate(bool success) {});

		if (firstRun)
		{
			tutoController.SetBool ("TutoStart", true);
			// While timeScale stays at 0.1, the 2-second WaitForSeconds below lasts about 20 real
			// seconds.
			Time.timeScale = 0.1f;
		}

		startCounter.SetActive (false);

		yield return new WaitForSeconds (2f);

		//HAT CHECK
		if (AchievementManagerV2.Instance.level == 4 && !AchievementManagerV2.Instance.achievementList[11].unlocked)
		{
			// Each hat or mount check grants its achievement through
			// PlayerScript.Achievement(level, index) when the level matches, the entry is still
			// locked and the equipped name matches.
			if (hatName == "Gentleman")
			{
				PlayerScript.Instance.Achievement (4, 11);
			}
		}
		
		if (AchievementManagerV2.Instance.level == 9 && !AchievementManagerV2.Instance.achievementList[25].unlocked)
		{
			if (hatName == "Fisherman")
			{
				PlayerScript.Instance.Achievement (9, 25);
			}
		}
		
		if (AchievementManagerV2.Instance.level == 21 && !AchievementManagerV2.Instance.achievementList[62].unlocked)
		{
			if (hatName == "Rabbit")
			{
				PlayerScript.Instance.Achievement (21, 62);
			}
		}


		//MOUNT CHECK
		if (AchievementManagerV2.Instance.level == 12 && !AchievementManagerV2.Instance.achievementList[34].unlocked)
		{
			if (mountName == "Sharky")
			{
				PlayerScript.Instance.Achievement (12, 34);
			}
		}

		if (AchievementManagerV2.Instance.level == 20 && !AchievementManagerV2.Instance.achievementList[57].unlocked)
		{
			if (mountName == "Grumpy")
			{
				PlayerScript.Instance.Achievement (20, 57);
			}
		}
		
		if (AchievementManagerV2.Instance.level == 27 && !AchievementManagerV2.Instance.achievementList[78].unlocked)
		{
			if (mountName == "Daisy")
			{
				PlayerScript.Instance.Achievement (27, 78);
			}
		}

		//HAT CHECK 2
		if (AchievementManagerV2.Instance.level == 15 && !AchievementManagerV2.Instance.achievementList[43].unlocked)
		{
			if (hatName == "Fez")
			{
				PlayerScript.Instance.Achievement (15, 43);
			}
		}
		
		if (AchievementManagerV2.Instance.level == 23 && !AchievementManagerV2.Instance.achievementList[67].unlocked)
		{
			if (hatName == "Props")
			{
				PlayerScript.Instance.Achievement (23, 67);
			}
		}
		
		if (AchievementManagerV2.Instance.level == 27 && !AchievementManagerV2.Instance.achievementList[79].unlocked)
		{
			if (hatName == "Underpants")
			{
				PlayerScript.Instance.Achievement (27, 79);
			}
		}
		
		if (AchievementManagerV2.Instance.level == 30 && !AchievementManagerV2.Instance.achievementList[87].unlocked)
		{
			if (hatName == "Helmet")
			{
				PlayerScript.Instance.Achievement (30, 87);
			}
		}

		StopCoroutine ("StartCount");
	}

	/// <summary>
	/// Run end, started once by CheckEndGame. It stops spawning and the background, does a final
	/// objective check, shows the end UI, and after one second saves coins, bests and totals. After
	/// another second it raises the save revision.
	/// </summary>
	public IEnumerator EndGame()
	{
		obstMngr.enabled = false;
		backGroundManager.SetActive (false);
		// Runs while isDead is true, so the death-window objectives (levels 10, 18 and 25) are
		// judged here.
		ObjectivCheck ();

		if (bossPVCanva.gameObject.activeSelf)
		{
			bossPVCanva.SetActive(false);
		}

		tapToContinue.SetActive (true);

		reload.SetActive (true);
		coinController.SetBool ("Fade" , true);
		endgameController.SetBool ("End1", true);

		// Detaching the end point keeps it where it is in the world instead of moving with its
		// former parent.
		endPointTransform.parent = null;

		// Copies distance, so the displayed and saved score no longer follows ScoreMeter.
		int endDistance = distance;

		finalScoreTxt.text = endDistance.ToString () + " m";
		finalCoinsText.text = coinCounter.ToString ();

		yield return new WaitForSeconds(1f);

		AchievementManagerV2.Instance.Save();
		scoreFade.SetBool ("Fade", true);
		// Adds the run's coins to the lifetime total that is then saved and shown.
		globalCoinCounter = globalCoinCounter + coinCounter;

		AchievementManagerV2.Instance.CheckAchievements();

		ES2.Save (globalCoinCounter, "savefile.txt?tag=Coins");
		totalCoins.text = globalCoinCounter.ToString();
		ES2.Save (tod.tOD, "savefile.txt?tag=tod");

		// Compared with the best loaded at startup: a best of 40 and 52 coins this run saves 52
		// and shows the coin badge.
		if (coinCounter > GameCoinsScore)
		{
			ES2.Save (coinCounter, "savefile.txt?tag=GameCoinsScore");
			coinBestScore.SetActive (true);
		}

		globalDistanceCounter += endDistance;

		ES2.Save (globalDistanceCounter, "savefile.txt?tag=GlobalDistanceCounter");
		checkDistanceGameCenter ();

		// Only a strictly greater distance counts: equalling the saved best changes nothing.
		if (endDistance > savedScore)
		{
			ES2.Save (endDistance, "savefile.txt?tag=Bestscore");   
			Social.ReportScore (endDistance, "LEADERBOARD_BEST_DISTANCE_ID", delegate(bool success) {});
			bestScore.SetActive (true);
		}

		// Cleared again here in case EndGame was started by some other path than CheckEndGame.
		endGame = false;

		yield return new WaitForSeconds(1f);

		// Raising the revision here counts one per finished run, which drives the rater prompt.
		UpdateSaveRevision();

		SaveToCloud ();
	}

	/// <summary>
	/// Distance is the player position minus the obstacle manager's finalDistance, rounded down:
	/// 1234.7 − 10.2 = 1224.5, shown as "1224 m".
	/// </summary>
	public void ScoreMeter()
	{
		if(getScore)
		{


		temp = (PlayerScript.Instance.playerPos - obstMngr.finalDistance);

			distance = Mathf.FloorToInt(temp);

		score.text = distance.ToString () + " m";
		}

	}

	/// <summary>
	/// Adds c to this run's coins and refreshes the on-screen count; the lifetime total changes
	/// only in EndGame.
	/// </summary>
	public void CoinCounter(int c)
	{
		coinCounter += c;		
		coinsTxt.text = coinCounter.ToString();
	}

	/// <summary>
	/// Only an existing file refreshes the pause button position and best-score panel; with a new
	/// file they keep their scene values.
	/// </summary>
	public void LoadSave()
	{
		// An existing file has every tag loaded; a new file gets every tag at its default.
		if (ES2.Exists ("savefile.txt"))
		{
			saveRev = ES2.Load<int>("savefile.txt?tag=SaveRev");
			savedScore = ES2.Load<int> ("savefile.txt?tag=Bestscore"); 
			globalCoinCounter = ES2.Load<int> ("savefile.txt?tag=Coins");
			hatName = ES2.Load<string> ("savefile.txt?tag=CurrentHat");
			playMusic = ES2.Load<bool>("savefile.txt?tag=Music");
			GameCoinsScore = ES2.Load<int> ("savefile.txt?tag=GameCoinsScore");
			mountName = ES2.Load<string> ("savefile.txt?tag=CurrentMount");
			firstRun = ES2.Load<bool>("savefile.txt?tag=FirstRun");
			globalDistanceCounter = ES2.Load<int> ("savefile.txt?tag=GlobalDistanceCounter");
			globalFlyCounter = ES2.Load<int> ("savefile.txt?tag=GlobalFlyCounter");
			pauseLeft = ES2.Load<bool> ("savefile.txt?tag=PauseLeft");
			raterDone = ES2.Load<bool> ("savefile.txt?tag=Rater");

			PausePosition ();

			scorePanel.text = savedScore.ToString() + " m";

			icloud = ES2.Load<bool>("savefile.txt?tag=Icloud");

			bossAttack = ES2.Load<bool>("savefile.txt?tag=BossAttack");
		}

		else
		{
			// coinCounter is still 0 here, so a new save starts with a per-run coin best of 0.
			ES2.Save (coinCounter, "savefile.txt?tag=GameCoinsScore");		
			ES2.Save (globalCoinCounter, "savefile.txt?tag=Coins");	
			ES2.Save (savedScore, "savefile.txt?tag=Bestscore");
			ES2.Save (hatName, "savefile.txt?tag=CurrentHat");
			ES2.Save (playMusic, "savefile.txt?tag=Music");
			ES2.Save (mountName, "savefile.txt?tag=CurrentMount");

			// tag - : characters : that must match your tag name.

			// A new save is a first run, and every tag read later must exist.
			firstRun = true;
			ES2.Save (saveRev, "savefile.txt?tag=SaveRev");
			ES2.Save (firstRun, "savefile.txt?tag=FirstRun");
			ES2.Save (globalDistanceCounter, "savefile.txt?tag=GlobalDistanceCounter");
			ES2.Save (globalFlyCounter, "savefile.txt?tag=GlobalFlyCounter");
			ES2.Save (pauseLeft, "savefile.txt?tag=PauseLeft");
			ES2.Save (raterDone, "savefile.txt?tag=Rater");
			ES2.Save (icloud, "savefile.txt?tag=Icloud");
			ES2.Save (bossAttack, "savefile.txt?tag=BossAttack");
		}
	}


	/// <summary>
	/// Lowers volume by about one unit per second until it reaches 0, swaps to the boss clip, then
	/// raises it back to 1. If it starts while another fade is in its fade-in phase, playBossMusic
	/// is true, so it skips the fade-out and switches clip at once.
	/// </summary>
	public IEnumerator BossFadeIn()
	{
		while (volume > 0.0f && !playBossMusic)
		{
			volume -= Time.deltaTime ;
			musicSource.volume = volume;
			yield return wait01;
		}

		musicSource.clip = bossMusic;
		musicSource.Play ();

		playBossMusic = true;

		// Stops early if playBossMusic is cleared by another fade finishing, leaving the volume
		// wherever it was.
		while (volume < 1.0f && playBossMusic)
		{
			volume += Time.deltaTime ;
			musicSource.volume = volume;
			yield return wait01;
		}

		playBossMusic = false;
	}

	/// <summary>
	/// Same two-phase fade as BossFadeIn, but returns to the normal game clip.
	/// </summary>
	public IEnumerator BossFadeOut()
	{
		while (volume > 0.0f && !playBossMusic)
		{
			volume -= Time.deltaTime ;
			musicSource.volume = volume;
			yield return wait01;
		}

		musicSource.clip = gameMusic;
		musicSource.Play ();

		playBossMusic = true;
		
		while (volume < 1.0f && playBossMusic)
		{
			volume += Time.deltaTime ;
			musicSource.volume = volume;
			yield return wait01;
		}
		
		playBossMusic = false;

	}

	/// <summary>
	/// Fades at half speed, so going from a volume of 1 to 0 takes about two seconds.
	/// </summary>
	public IEnumerator MusicFade()
	{
		while (volume > 0.0f)
		{
			volume -= Time.deltaTime / 2;
			musicSource.volume = volume;
			yield return wait01;
		}

		StopCoroutine ("MusicFade");
	}

	/// <summary>
	/// Raises the shared volume at half speed, about two seconds from 0 to 1, checking every 0.01
	/// s.
	/// </summary>
	public IEnumerator MusicFadeIn()
	{
		while (volume <= 1.0f)
		{
			volume += Time.deltaTime / 2;
			musicSource.volume = volume;
			yield return new WaitForSeconds(0.01f);
		}
		
		StopCoroutine ("MusicFadeIn");
	}

	public void ImportHat()
	{
		// Loads the hat prefab named by the saved hatName, matches it to the head bone's pose,
		// then parents it so it follows the bone.
		GameObject hat = Instantiate(Resources.Load(hatName, typeof(GameObject))) as GameObject;
		hat.transform.position = headBone.transform.position;
		hat.transform.rotation = headBone.transform.rotation;
		hat.transform.parent = headBone;

		PlayerScript.Instance.curHat = hat;
	}

	public void ImportMount()
	{
		// The mount name selects both the mesh and the texture, so each mount needs a Mesh and a
		// Texture resource under the same name.
		skinedRender.sharedMesh = Resources.Load (mountName, typeof(Mesh)) as Mesh;

		whaleTex = Resources.Load (mountName, typeof(Texture)) as Texture;
		whaleMat.SetTexture ("_Diffuse", whaleTex);
	}

	public void BestScoreMast()
	{
		// Puts the best-score marker at x equal to the saved best (1500 gives (1500, 0, 20)); a
		// best of 5 or less hides it.
		if (savedScore > 5)
		{
			bestScoreMast.transform.position = new Vector3 (savedScore, 0, 20);
			mastText.text = savedScore.ToString ();
		}

		else
		{
			bestScoreMast.SetActive(false);
		}
	}

	private void OnApplicationPause()
	{
		// Pauses navigation when the application is paused, unless it is already paused.
		if (!nav.paused)
		{
			nav.Pause();
		}
	}

	void CheckBossGameCenter()
	{
		// Reports 100% progress for each boss achievement already unlocked in the local list; this
		// is called at the start of every run.
		if (AchievementManagerV2.Instance.achievementList [14].unlocked)
			Social.ReportProgress ("ACHIEVEMENT_BOSS_1_ID", 100.0f, delegate(bool success) {});
		
		if (AchievementManagerV2.Instance.achievementList [29].unlocked)
			Social.ReportProgress ("ACHIEVEMENT_BOSS_2_ID", 100.0f, delegate(bool success) {});

		if (AchievementManagerV2.Instance.achievementList [44].unlocked)
			Social.ReportProgress ("ACHIEVEMENT_BOSS_3_ID", 100.0f, delegate(bool success) {});

		if (AchievementManagerV2.Instance.achievementList [59].unlocked)
			Social.ReportProgress ("ACHIEVEMENT_BOSS_4_ID", 100.0f, delegate(bool success) {});

		if (AchievementManagerV2.Instance.achievementList [89].unlocked)
			Social.ReportProgress ("ACHIEVEMENT_BOSS_5_ID", 100.0f, delegate(bool success) {});
	}

	void checkDistanceGameCenter()
	{
		// Thresholds add up: a lifetime total of 60000 reports both the 10K and 50K achievements.
		if (globalDistanceCounter >= 10000)
		{
			Social.ReportProgress("ACHIEVEMENT_DISTANCE_10K_ID", 100.0f, delegate(bool success) { });
		}

		if (globalDistanceCounter >= 50000)
		{
			Social.ReportProgress("ACHIEVEMENT_DISTANCE_50K_ID", 100.0f, delegate(bool success) { });
		}

		if (globalDistanceCounter >= 100000)
		{
			Social.ReportProgress("ACHIEVEMENT_DISTANCE_100K_ID", 100.0f, delegate(bool success) { });
		}

		if (globalDistanceCounter >= 500000)
		{
			Social.ReportProgress("ACHIEVEMENT_DISTANCE_500K_ID", 100.0f, delegate(bool success) { });
		}

		if (globalDistanceCounter >= 1000000)
		{
			Social.ReportProgress("ACHIEVEMENT_DISTANCE_1M_ID", 100.0f, delegate(bool success) { });
		}
	}


	public void CheckEndGame()
	{
		// Starts EndGame only when the game is not running, the player is dead and desActivate is
		// false; the endGame flag keeps it to one start.
		if (!gameStarted && isDead && !desActivate)
		{
			pause.SetActive(false);
			
			if (endGame)
			{
				StartCoroutine("EndGame");
				endGame = false;
			}
		}
	}

	public void SaveFlyCounter(int fc)
	{
		// Adds to the lifetime fly count and saves it at once.
		globalFlyCounter += fc;
		ES2.Save (globalFlyCounter, "savefile.txt?tag=GlobalFlyCounter");
	}

	void PausePosition()
	{
		// Places the pause button at the left or right of the screen, as stored in the saved
		// pauseLeft.
		if (pauseLeft)
		{
			pause.GetComponent<RectTransform> ().localPosition = new Vector2 (-533, -165);
		}

		else
		{
			pause.GetComponent<RectTransform> ().localPosition = new Vector2 (523, -165);
		}
	}

	public void UpdateSaveRevision()
	{
		// Reads the revision from the file, not from the field, before adding one and saving it
		// back.
		saveRev = ES2.Load<int>("savefile.txt?tag=SaveRev");
		saveRev ++;
		ES2.Save (saveRev, "savefile.txt?tag=SaveRev");

		// The rater popup appears once, when the revision reaches 8 or more; saving raterDone
		// keeps it from showing again.
		if (saveRev >= 8 && !raterDone)
		{
			AppraterScript.ShowRaterPopup ();
			raterDone = true;
			ES2.Save(raterDone, "savefile.txt?tag=Rater");
		}
	}

	public void PlayStoreLogin()
	{
		// Starts platform sign-in; the result is ignored.
		Social.localUser.Authenticate(delegate(bool success){});
	}

	public void SaveToCloud()
	{
		if (icloud)
		{
			if (P31Prefs.iCloudDocumentStoreAvailable)
			{
			}
		}
	}
}
