/*
 * Follows the same timed pattern as a short boss with a 4 s entry. BossStart plays Start, pauses
 * the obstacle manager's meter counter and arms a 2 s timer. BossFight subtracts each frame's
 * delta time from it. The expiry branch finishes the encounter itself, and AI never reaches
 * BossStop, which only resets Exit and returns the object to its pool.
 */
using UnityEngine;
using System.Collections;

public class Boss_NoDanger : Boss{
	
	public bool autoStart;
	public bool stop;
	public bool attack;
	Transform bossTransform;
	Transform playerTransform;
	GameObject player;
	public float speed;
	float timer=1.5f;
	float distance;
	float targetPosy;
	float targetPosx;
	Vector3 posTarget;
	public Animator alienController;
	public AudioClip[] bossSound;
	public ParticleSystem engineParticle;
	GameObject obstacleMngr;
	ObstacleManagerV2 obstclMngrScript;

	
	void Start ()
	{
		obstacleMngr=GameObject.FindWithTag("om");
		obstclMngrScript=obstacleMngr.GetComponent<ObstacleManagerV2>();
		
		if(autoStart)
		{
			StartCoroutine("AI");
		}
	}
	
	public override IEnumerator AI()
	{
		yield return StartCoroutine(BossStart());
		yield return StartCoroutine(BossFight());	
	}

	public override IEnumerator BossStart()
	{
		alienController.SetBool("Start", true);
		obstclMngrScript.StopMeterCounter();
		yield return new WaitForSeconds(4);
		timer=2;
	}

	public override IEnumerator BossFight()
	{
		while(timer > 0)
		{
			targetPosx = transform.position.x+1000;
			// The timer is decremented before the check, so expiry is handled in the frame the 2 s
			// run out.
			timer=timer-Time.deltaTime;
			// On expiry the exit plays. After 1 s, outside boss attack mode, the boss music fades
			// out, the boss flags clear and, on a boss level, its boss objective (the level's third)
			// is counted, with no check for the player's death. Then the meter counter paused in
			// BossStart resumes and the boss is removed.
			if( timer <= 0) 
			{
				if(obstclMngrScript.bossAttack){
					obstclMngrScript.BossAttack();
				}
				alienController.SetBool("Exit", true);

				yield return new WaitForSeconds(1);
				// The manager is looked up again after the 1 s wait, so bossAttack is read fresh.
				obstacleMngr=GameObject.FindWithTag("om");
				obstclMngrScript=obstacleMngr.GetComponent<ObstacleManagerV2>();
				if(!obstclMngrScript.bossAttack)
				{
					GameManager.Instance.StartCoroutine("BossFadeOut");
					obstclMngrScript.bossSpawned = false;
					obstclMngrScript.bossObstacles = false;
				}
				// On level 4 this gives 4·3 - 1 = 11. The unlock check stops an already completed
				// objective from being counted again.
				int bossObjective = AchievementManagerV2.Instance.level*3-1;
					if(!obstclMngrScript.bossAttack && obstclMngrScript.bossLevel && !AchievementManagerV2.Instance.achievementList[bossObjective].unlocked)
					{
						AchievementManagerV2.Instance.achievementList[bossObjective].completion++;

							if(AchievementManagerV2.Instance.achievementList[bossObjective].completion >= AchievementManagerV2.Instance.achievementList[bossObjective].goal)
								{
									AchievementManagerV2.Instance.achievementList[bossObjective].unlocked = true;
									AchievementManagerV2.Instance.CheckAchievements();
									AchievementManagerV2.Instance.IngameObjValidation(bossObjective);
								}
					}
				obstclMngrScript.StartMeterCounter();
				this.gameObject.DestroyAPS();
			}
			yield return null;
		}
	}

	public override IEnumerator BossStop()
	{
		alienController.SetBool("Exit", false);
		obstacleMngr=GameObject.FindWithTag("om");
		obstclMngrScript=obstacleMngr.GetComponent<ObstacleManagerV2>();
		this.gameObject.DestroyAPS();
		yield break;
	}
}
