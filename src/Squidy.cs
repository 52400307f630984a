/*
 * Runs a squid boss fight as one coroutine chain: intro, seven attack cycles, then a shutdown. The
 * shutdown either hands back to the obstacle manager's boss attack or records the win. Start looks
 * up the minion pool by tag "4" and the obstacle manager by tag "om". BossStop needs the manager
 * and every attack needs the pool. While the player is dead, the fight keeps running and switches
 * followscript to follow mode. Minions are spawned and the boss is returned through the pooling
 * system's APS calls.
 */
using UnityEngine;
using System.Collections;

public class Squidy : Boss {

	public bool autoStart;
	public ParticleSystem splashStart, foam, splashes, splashes02, bubbles, splashHit;
	public Transform eyeR, eyeL;
	public GameObject visual, uiUp, uiDwn;
	public TrailRenderer trail;
	public AudioClip squidyHit, squidyStop;
	public AudioClip[] whooshSounds;
	private GameObject obstacleMngr;
	private ObstacleManagerV2 obstclMngrScript;
	private PoolingSystem minionPool;
	private GameObject minionPoolObj;
	public AudioSource squidySource;

	private int attackNbr, attackNbr02, attackDelay, attackNbrTemp, attackNbr2Temp;
	private float randomAttack;
	private int globalAttackNbr;

	private ParticleSystem.EmissionModule splashesEm;
	public Animator squidyAnimatorControler;
	public ParentPositionOnly followscript;
	public string[] minion;

	/// <summary>
	/// These waits are built once and yielded again on every cycle instead of being allocated each
	/// time.
	/// </summary>
	private YieldInstruction timer = new WaitForSeconds(4f);
	private YieldInstruction timer1 = new WaitForSeconds(0.5f);
	private YieldInstruction timer2 = new WaitForSeconds(1f);
	private YieldInstruction timer3 = new WaitForSeconds(0.1f);
	private YieldInstruction timer4 = new WaitForSeconds(0.5f);
	private YieldInstruction timer5 = new WaitForSeconds(0.5f);
	private YieldInstruction timer6 = new WaitForSeconds(4f);

	void Start () 
	{
		minionPoolObj = GameObject.FindWithTag ("4");
		minionPool = minionPoolObj.GetComponent<PoolingSystem> ();
		splashesEm = splashes.emission;
		obstacleMngr = GameObject.FindWithTag ("om");
		obstclMngrScript = obstacleMngr.GetComponent<ObstacleManagerV2> ();
		trail.enabled = false;

		if (autoStart)
			StartCoroutine ("AI");
	}

	void Awake () 
	{
		attackNbrTemp = 0;
		trail.enabled = false;
	}

	public override IEnumerator AI () 
	{
		// Each phase is awaited, so BossFight cannot begin until the intro's final four-second
		// wait ends.
		yield return StartCoroutine (BossStart());
		yield return StartCoroutine (BossFight());
		yield return StartCoroutine (BossStop());
	}

	public override IEnumerator BossStart() 
	{
		// Cuts acceleration and pins the player speed at 55 for the fight. BossStop's second
		// branch sets acceleration back to 0.25.
		PlayerScript.Instance.acceleration = 0.0f;
		bubbles.Play ();
		foam.Play ();
		PlayerScript.Instance.curSpeed = 55;
		yield return new WaitForSeconds (2f);
		splashStart.Play ();
		splashes.Play ();
		splashes02.Play ();
		squidyAnimatorControler.SetBool ("Reset", false);
		squidyAnimatorControler.SetBool ("Start", true);
		squidySource.PlayOneShot (squidyHit);
		yield return timer;
	}		
	
	public override IEnumerator BossFight() 
	{
		if (GameManager.Instance.isDead) {
			followscript.follow = true;
		}
		yield return timer1;

		// Seven attacks run back to back. Each takes 0.5 s, then 1 s, then 3 or 4 s, then 2 s,
		// about 6.5 to 7.5 s, so roughly 45 to 53 s in all.
		attackNbr = 7;
		attackNbrTemp = 0;
		while (attackNbrTemp < attackNbr) 
		{
			// The int overload excludes the upper bound, so the delay is 3 or 4 seconds.
			attackDelay = Random.Range (3, 5);
			if (GameManager.Instance.isDead) {
				followscript.follow = true;
			}

			attackNbrTemp++;
			squidySource.PlayOneShot (squidyHit);
			squidyAnimatorControler.SetBool("HitUp", true);
			trail.enabled = true;

			if (GameManager.Instance.isDead) {
				followscript.follow = true;
			}
			yield return timer1;

			if (GameManager.Instance.isDead == false) {
				PlayerScript.Instance.emoji.EmojiDisplay (8);
			}
			squidyAnimatorControler.SetBool("HitUp", false);

			if (GameManager.Instance.isDead) {
				followscript.follow = true;
			}
			yield return timer2;

			squidySource.PlayOneShot (whooshSounds [Random.Range (0, whooshSounds.Length)]);

			if (GameManager.Instance.isDead) {
				followscript.follow = true;
			}

			if (GameManager.Instance.isDead) {
				followscript.follow = true;
			}

			yield return new WaitForSeconds (attackDelay);
			trail.enabled = false;

			if (GameManager.Instance.isDead == false) {
				// A random minion name from the pool spawns 200 units ahead of the player's x
				// position, on the zero y and z line. Nothing spawns while the player is dead.
				minionPool.InstantiateAPS (minion[Random.Range(0,minion.Length)], new Vector3 (PlayerScript.Instance.playerPos + 200, 0, 0), Quaternion.identity);
			}
			if (GameManager.Instance.isDead) {
				followscript.follow = true;
			}
			yield return new WaitForSeconds (2f);
		} 
	}

	public override IEnumerator BossStop() 
	{
		// Checked once when the fight ends. When the manager has a boss attack pending, it is
		// triggered and the boss simply exits. No save, achievement, meter restart or bossSpawned
		// reset happens on that path.
		if (obstclMngrScript.bossAttack) {
			obstclMngrScript.BossAttack ();
			GameManager.Instance.StartCoroutine ("BossFadeOut");
			squidySource.PlayOneShot (squidyStop);
			squidyAnimatorControler.SetBool ("Reset", true);
			yield return timer4;
			PlayerScript.Instance.playerSound.PlayOneShot (PlayerScript.Instance.bossExclamation);
			splashStart.Play ();
			yield return timer5;
			// Turning off looping lets the emitted particles finish naturally instead of vanishing
			// at once.
			splashes.loop = false;
			splashes02.loop = false;
			foam.Stop ();
			bubbles.loop = false;

			yield return timer6;

			this.gameObject.DestroyAPS ();
		} 

		else 
		{
			PlayerScript.Instance.acceleration = 0.25f;
			
			yield return timer3;
			if (GameManager.Instance.isDead == false) 
			{
				// The unlock flags are written only if the player survived. A dead player still
				// sees the exit but earns nothing.
				ES2.Save (true, "savefile.txt?tag=UnlockedSquid");
				ES2.Save (true, "savefile.txt?tag=A" + 29 + "U");
			}

			GameManager.Instance.StartCoroutine ("BossFadeOut");
			squidySource.PlayOneShot (squidyStop);
			squidyAnimatorControler.SetBool ("Reset", true);
			yield return timer4;
			PlayerScript.Instance.playerSound.PlayOneShot (PlayerScript.Instance.bossExclamation);
			splashStart.Play ();
			yield return timer5;
			splashes.loop = false;
			splashes02.loop = false;
			foam.Stop ();
			bubbles.loop = false;
			// Restarts the meter counter and clears bossSpawned, which hands the run back to the
			// obstacle manager.
			obstclMngrScript.StartMeterCounter ();
			obstclMngrScript.bossSpawned = false;
			// Achievement 29 progresses only on level 10, while still locked, and only if the
			// player is alive. Reaching its goal unlocks it and runs the manager's checks.
			if (AchievementManagerV2.Instance.level == 10 && AchievementManagerV2.Instance.achievementList [29].unlocked == false && GameManager.Instance.isDead == false) {
				AchievementManagerV2.Instance.achievementList [29].completion++;
				if (AchievementManagerV2.Instance.achievementList [29].completion >= AchievementManagerV2.Instance.achievementList [29].goal) {
					AchievementManagerV2.Instance.achievementList [29].unlocked = true;
					AchievementManagerV2.Instance.CheckAchievements ();
					AchievementManagerV2.Instance.IngameObjValidation (29);
				}
			}

			yield return timer6;
			// Reports "Boss_02" with the value 100 to KTGameCenter, after the final four-second
			// wait.
			KTGameCenter.SharedCenter ().SubmitAchievement (100, "Boss_02", true);
			this.gameObject.DestroyAPS ();

		}
	}
}
