using UnityEngine;
using System.Collections;

/// <summary>
/// The whale: it swims along x while the run is on, speeding up, dives on a tap (divecapacity dives
/// between two flights), flies out of the water, and dies on an obstacle unless an extra life
/// takes the hit. It also counts landings, bonuses, buoys and flights.
/// </summary>
public class PlayerScript : MonoBehaviour
{

	static PlayerScript instance;

	public bool tuto, canon;
	public GameObject curHat;
	public Emoji emoji;
	public AudioSource playerSound;
	public AudioClip bossExclamation;
	public ParticleSystem snow;

	public float curSpeed = 30;
	public float acceleration = 0.25f;
	// Vertical speed of a dive, in units per second downward.
	public float diveSpeed = 30;
	public int divecapacity = 3;
	public bool extraLife;
	public bool isFlying;
	public float playerPos;

	public int groundedCounter, bonusCounter, buoyCounter;

	Rigidbody rb;
	Transform playerTransform;
	int diveCounter;
	int flights;

	// create an instance of PlayerScript
	public static PlayerScript Instance
	{
		get
		{
			// Lazily finds the whale on first access, as GameManager.Instance does.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(PlayerScript)) as PlayerScript;
			}
			return instance;
		}
	}

	void Start ()
	{
		rb = GetComponent<Rigidbody> ();
		playerTransform = GetComponent<Transform> ();
	}

	void Update ()
	{
		float y = playerTransform.position.y;

		// Each take-off above the surface counts one flight; coming back down ends it and starts a
		// new stay in the water, with divecapacity dives again.
		if (y > 0 && !isFlying)
		{
			isFlying = true;
			flights++;
		}
		if (y <= 0 && isFlying)
		{
			isFlying = false;
			diveCounter = 0;
		}

		if (GameManager.Instance.gameStarted)
		{
			curSpeed += acceleration * Time.deltaTime;
			playerTransform.Translate (curSpeed * Time.deltaTime, 0, 0);

			// While tuto is set (the first run's tutorial panels, a tutorial slow-motion zone) taps
			// belong to the tutorial and do not dive.
			if (Input.GetMouseButtonDown (0) && !tuto && diveCounter < divecapacity)
			{
				rb.velocity = new Vector3 (rb.velocity.x, -diveSpeed, rb.velocity.z);
				diveCounter++;
			}
		}

		playerPos = playerTransform.position.x;
	}

	void OnTriggerEnter (Collider other)
	{
		ObstacleModule obstacle = other.GetComponent<ObstacleModule> ();
		if (obstacle != null)
		{
			if (obstacle.isLand)
			{
				groundedCounter++;
			}
			else if (extraLife)
			{
				// The extra life is used up by this hit.
				extraLife = false;
			}
			else
			{
				Death ();
			}
		}

		Boss_Alien alien = other.GetComponent<Boss_Alien> ();
		if (alien != null && alien.pv > 0)
		{
			alien.pv--;
			GameManager.Instance.bossPV[alien.pv].gameObject.SetActive (false);
		}

		if (other.CompareTag ("Coin"))
		{
			GameManager.Instance.CoinCounter (1);
		}

		if (other.CompareTag ("Bonus"))
		{
			bonusCounter++;
		}

		if (other.CompareTag ("Buoy"))
		{
			buoyCounter++;
		}
	}

	/// <summary>
	/// Ends the run once: the music fades out, this run's flights are added to the saved counter and
	/// the end sequence starts.
	/// </summary>
	void Death ()
	{
		if (GameManager.Instance.isDead)
		{
			return;
		}

		GameManager.Instance.isDead = true;
		GameManager.Instance.gameStarted = false;
		GameManager.Instance.StartCoroutine ("MusicFade");
		GameManager.Instance.SaveFlyCounter (flights);
		GameManager.Instance.CheckEndGame ();
	}

	/// <summary>
	/// Counts one step toward achievementList[index] when level is the current level and the entry
	/// is still locked; it unlocks once completion reaches its goal.
	/// </summary>
	public void Achievement (int level, int index)
	{
		if (AchievementManagerV2.Instance.level == level && !AchievementManagerV2.Instance.achievementList[index].unlocked)
		{
			AchievementManagerV2.Instance.achievementList[index].completion++;
			if (AchievementManagerV2.Instance.achievementList[index].completion >= AchievementManagerV2.Instance.achievementList[index].goal)
			{
				AchievementManagerV2.Instance.achievementList[index].unlocked = true;
				AchievementManagerV2.Instance.CheckAchievements ();
				AchievementManagerV2.Instance.IngameObjValidation (index);
			}
		}
	}

	// Started by name from SloMoZone: the leap camera shot lasts 2 s.
	IEnumerator LeapCam ()
	{
		GameManager.Instance.cineController.SetBool ("Leap", true);
		yield return new WaitForSeconds (2f);
		GameManager.Instance.cineController.SetBool ("Leap", false);
	}
}
