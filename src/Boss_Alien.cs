/*
 * Runs the alien boss encounter. Start slows the player's acceleration to 0.1, finds the obstacle
 * manager by its "om" tag, shows the idle halo and starts AI when autoStart is set. AI runs
 * BossStart, BossFight and BossStop strictly in turn. The fight repeats random laser or Hit rounds
 * while pv stays above 0. BossStop takes one of two exits depending on the obstacle manager's boss
 * attack mode. At many steps, a dead player makes followscript follow again.
 */
using UnityEngine;
using System.Collections;

public class Boss_Alien : Boss {
	
	public bool autoStart;
	public Animator alienController;
	public ParticleSystem laserBeam;
	public ParticleSystem laserCharge;
	public int pv = 4;
	int attackNbr;
	int attackDelay;
	int attackNbrTemp;
	public ParentPositionOnly followscript;
	GameObject obstacleMngr;
	ObstacleManagerV2 obstclMngrScript;
	public AudioClip[] laserSound;
	public AudioClip charge;
	public AudioSource sound;
	public GameObject idleHalo;
	public GameObject AttackHalo;
	public Material fakeLightMat;
	public GameObject hint;
	/// <summary>
	/// Starting at 1 shows the hint on the first Hit round only; that round sets it to 0.
	/// </summary>
	int hintCounter = 1;
	public Material lightMat;
	public Color32[] lightColor;

	void Start ()
	{
		PlayerScript.Instance.acceleration = 0.1f;
		obstacleMngr=GameObject.FindWithTag("om");
		obstclMngrScript=obstacleMngr.GetComponent<ObstacleManagerV2>();
		attackNbrTemp=0;
		attackDelay=Random.Range(1,4);
		AttackHalo.SetActive(false);
		idleHalo.SetActive(true);
		if(autoStart)
		{
			StartCoroutine("AI");
		}
		// This is the same colour each Hit round switches away from and then restores.
		lightMat.SetColor("_Light",lightColor[0]);
	}

	public override IEnumerator AI()
	{
		yield return StartCoroutine(BossStart());
		yield return StartCoroutine(BossFight());	
		yield return StartCoroutine(BossStop());
	}

	public override IEnumerator BossStart()
	{
		alienController.SetBool("Start", true);
		if(GameManager.Instance.isDead)
		{
			followscript.follow=true;
		}
			yield return new WaitForSeconds(10);
		// The HP bar canvas appears 10 s after the Start animation. The 0.1 s wait puts enabling
		// it and setting its Entry flag in separate frames.
		GameManager.Instance.bossPVCanva.SetActive(true);	
			yield return new WaitForSeconds(0.1f);
		GameManager.Instance.bossPVAnimator.SetBool("Entry", true);

		if(GameManager.Instance.isDead)
		{
			followscript.follow=true;
		}
	}

	public override IEnumerator BossFight()
	{
		while(pv > 0)
		{
						// A value above 0.55 picks the laser about 45% of the time. A laser round
						// takes 3 + 1.5 + 3 + 0.5 = 8 s and a Hit round 3 + 1.5 + 1.5 + 4 = 10 s.
						// Each is followed by a 2 s pause, so pv is rechecked only every 10 or 12
						// s.
						float rdmAttack = Random.value;
			if(GameManager.Instance.isDead)
			{
				followscript.follow=true;
			}
			if(rdmAttack>0.55f)
			{
				if(GameManager.Instance.isDead)
				{
			followscript.follow=true;
				}
			alienController.SetBool("Laser", true);
					yield return new WaitForSeconds(3);
					laserCharge.Play(true);
				AttackHalo.SetActive(true);
				idleHalo.SetActive(false);
					
					sound.PlayOneShot(laserSound[0]);
				if(!GameManager.Instance.isDead)
				{
				// The emoji reaction is skipped once the player is dead.
				PlayerScript.Instance.emoji.EmojiDisplay(8);
				}
					if(GameManager.Instance.isDead)
				{
					followscript.follow=true;
				}
					
				yield return new WaitForSeconds(1.5f);		
					laserBeam.Play();
					sound.PlayOneShot(laserSound[1]);
				sound.loop=true;
				
				if(GameManager.Instance.isDead)
				{
					followscript.follow=true;
				}
						yield return new WaitForSeconds(3);
				if(GameManager.Instance.isDead)
				{
					followscript.follow=true;
				}
					laserBeam.Stop();
				AttackHalo.SetActive(false);
				idleHalo.SetActive(true);
					yield return new WaitForSeconds(0.5f);
				sound.loop=false;
					sound.PlayOneShot(laserSound[2]);
			}
			else
			{

				alienController.SetBool("Hit",true);
				yield return new WaitForSeconds(3);
				// After the 3 s wind-up, the attack halo and lightColor[1] stay on for 1.5 + 1.5 +
				// 4 = 7 s before the idle look returns. The hint hides after the first 1.5 s.
				if(hintCounter == 1)
				{
					hint.SetActive(true);
					hintCounter = 0;
				}
				sound.PlayOneShot(charge);
				AttackHalo.SetActive(true);
				idleHalo.SetActive(false);
				
				lightMat.SetColor("_Light",lightColor[1]);

				yield return new WaitForSeconds(1.5f);	
				if(!GameManager.Instance.isDead)
				{
				PlayerScript.Instance.emoji.EmojiDisplay(8);
				}
				hint.SetActive(false);
				
				yield return new WaitForSeconds(1.5f);

				yield return new WaitForSeconds(4);
				AttackHalo.SetActive(false);
				idleHalo.SetActive(true);
				lightMat.SetColor("_Light",lightColor[0]);
			}
			
			yield return new WaitForSeconds(2);
		}
		if(GameManager.Instance.isDead)
			{
				followscript.follow=true;
		}
	}

	public override IEnumerator BossStop()
	{
		// In boss attack mode, the manager's BossAttack is called and the boss leaves after two
		// 3.5 s waits. The acceleration, save data, meter counter and objective are left
		// untouched.
		if(obstclMngrScript.bossAttack){
			obstclMngrScript.BossAttack();
			alienController.SetBool("Exit", true);
			GameManager.Instance.bossPVAnimator.SetBool("Exit", true);
			yield return new WaitForSeconds(3.5f);
			GameManager.Instance.bossPVCanva.SetActive(false);
			PlayerScript.Instance.playerSound.PlayOneShot(PlayerScript.Instance.bossExclamation);
			yield return new WaitForSeconds(3.5f);
				KTGameCenter.SharedCenter().SubmitAchievement(100, "Boss_05", true);
			GameManager.Instance.StartCoroutine("BossFadeOut");
			this.gameObject.DestroyAPS();

		}

		else{
			// The normal exit restores the acceleration from the 0.1 set in Start. The unlock
			// flags are saved only for a living player, the second under the key built as "A89U".
			// The meter counter restarts and the boss flags clear before the 7 s of exit waits.
			PlayerScript.Instance.acceleration = 0.25f;
			alienController.SetBool("Exit", true);

			if(!GameManager.Instance.isDead){
			ES2.Save(true, "savefile.txt?tag=UnlockedUfo");
			ES2.Save(true, "savefile.txt?tag=A" + 89.ToString() + "U");}


			obstclMngrScript.StartMeterCounter();
			obstclMngrScript.bossSpawned = false;
			obstclMngrScript.bossObstacles=false;
			GameManager.Instance.bossPVAnimator.SetBool("Exit", true);
			yield return new WaitForSeconds(3.5f);
			GameManager.Instance.bossPVCanva.SetActive(false);
			PlayerScript.Instance.playerSound.PlayOneShot(PlayerScript.Instance.bossExclamation);
			yield return new WaitForSeconds(3.5f);
				KTGameCenter.SharedCenter().SubmitAchievement(100, "Boss_05", true);
			GameManager.Instance.StartCoroutine("BossFadeOut");

			// Objective 89 counts only on level 30, while still locked and with the player alive.
			// Reaching its goal unlocks it, rechecks the list and validates it in game.
			if(AchievementManagerV2.Instance.level == 30 && !AchievementManagerV2.Instance.achievementList[89].unlocked && !GameManager.Instance.isDead)
			{
				AchievementManagerV2.Instance.achievementList[89].completion++;

				if(AchievementManagerV2.Instance.achievementList[89].completion >= AchievementManagerV2.Instance.achievementList[89].goal)
				{
					AchievementManagerV2.Instance.achievementList[89].unlocked = true;
					AchievementManagerV2.Instance.CheckAchievements();
					AchievementManagerV2.Instance.IngameObjValidation(89);
				}
			}
			this.gameObject.DestroyAPS();
		}

	}
}
