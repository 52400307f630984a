/*
 * A short boss. BossStart plays the entry, pauses the obstacle manager's meter counter and, after
 * 1.5 s, arms a 2 s timer. BossFight counts that timer down frame by frame. When it runs out,
 * BossAttack is called if the manager is in boss attack mode, the exit plays, and 0.5 s later
 * BossDead is set. AI runs only these two phases and never calls BossStop, which resets Exit and
 * returns the object to its pool.
 */
using UnityEngine;
using System.Collections;

public class Boss_Catch : Boss{
	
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
	public AudioClip idleSound;
	public ParticleSystem engineParticle;
	public GameObject burger;
	GameObject obstacleMngr;
	ObstacleManagerV2 obstclMngrScript;
	public AudioClip[] baseSound;
	public AudioClip burgerSound;
	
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
		yield return new WaitForSeconds(1.5f);
		timer=2;
	}

	public override IEnumerator BossFight()
	{
		while(timer > 0)
		{
			targetPosx = transform.position.x+1000;
			// The timer drops before the check, so the expiry branch runs in the frame the 2 s run
			// out, and the loop then ends.
			timer=timer-Time.deltaTime;
			if( timer <= 0) 
			{
				if(obstclMngrScript.bossAttack){
					obstclMngrScript.BossAttack();
				}
				alienController.SetBool("Exit", true);

				yield return new WaitForSeconds(0.5f);
				alienController.SetBool("BossDead", true);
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
