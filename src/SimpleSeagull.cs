/*
 * Flies a seagull along its local x axis with its animator, and turns it into a falling ragdoll
 * when hit. While flying, the ragdoll bodies stay kinematic so the animation drives them. A
 * trigger from an object tagged "1" releases them, plays a sound and flings the first body. It
 * also turns the animator off, which stops the flight movement in Update. A hit on certain levels
 * also counts toward two achievements.
 */
using UnityEngine;

public class SimpleSeagull : MonoBehaviour {
	public GameObject seagullVisual;
	public float speed;
	public GameObject ragDoll;
	public Rigidbody rb;
	private Transform seagullTransform;
	public Rigidbody[] rbs;
	private Animator seagullController;
	public AudioSource soundSource;
	public AudioClip soundClip;
	bool init =false;

	void Awake () {
		foreach (Rigidbody rb in rbs)
		{
			rb.isKinematic = true;
		}
		seagullController = seagullVisual.GetComponent<Animator> ();
		seagullController.enabled = true;
		seagullTransform = GetComponent<Transform> ();
		seagullController.SetBool ("Fly", true);
		// Float Random.Range includes both ends, so a speed of 10 becomes anything from 10 to 20.
		speed = Random.Range (speed, speed + 10);	

		init = true;
	}

	void OnEnable () {
		foreach (Rigidbody rb in rbs)
		{
			rb.isKinematic = true;
		}

		seagullController.enabled = true;
		seagullController.SetBool ("Fly", true);
		// Awake runs before the first OnEnable, so the first activation stacks both boosts: 10 can
		// reach 20, then 45. Each later re-enable only adds more.
		speed = Random.Range (speed, speed + 25);
	}

	void Update () {
		// A knocked-down bird's animator is off; its ragdoll falls without the flight push.
		if (seagullController.enabled) {
			seagullTransform.Translate(speed * Time.deltaTime,0,0);
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.CompareTag ("1")) {
			foreach (Rigidbody rb in rbs)
			{
				rb.isKinematic =false;
			}
			soundSource.PlayOneShot (soundClip);
			// Only the first body is pushed; the joints drag the rest of the ragdoll along.
			rbs [0].AddForce (4000, 3000, 0);
			rbs [0].AddTorque (4000, 4000, 0);
			seagullController.enabled = false;


			// Only on level 14, and only while achievement 41 is still locked. Each hit adds one
			// to its completion. Reaching the goal unlocks it and runs the manager's check and
			// in-game validation.
			if (AchievementManagerV2.Instance.level == 14 && AchievementManagerV2.Instance.achievementList [41].unlocked == false) {
				AchievementManagerV2.Instance.achievementList [41].completion++;
				if (AchievementManagerV2.Instance.achievementList [41].completion >= AchievementManagerV2.Instance.achievementList [41].goal) {
					AchievementManagerV2.Instance.achievementList [41].unlocked = true;
					AchievementManagerV2.Instance.CheckAchievements ();
					AchievementManagerV2.Instance.IngameObjValidation (41);
				}
			}
			// Same pattern for achievement 74 on level 25.
			if (AchievementManagerV2.Instance.level == 25 && AchievementManagerV2.Instance.achievementList [74].unlocked == false) {
				AchievementManagerV2.Instance.achievementList [74].completion++;
				if (AchievementManagerV2.Instance.achievementList [74].completion >= AchievementManagerV2.Instance.achievementList [74].goal) {
					AchievementManagerV2.Instance.achievementList [74].unlocked = true;
					AchievementManagerV2.Instance.CheckAchievements ();
					AchievementManagerV2.Instance.IngameObjValidation (74);
				}
			}
		}
	}

}
