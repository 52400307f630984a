/*
 * Drives a pooled pelican that sits on the water, takes off when the player comes near, and
 * tumbles as a ragdoll when the player hits it. Awake does the one-time lookups and starts a
 * CheckDistance poll every 0.5 s, and OnEnable resets flight, physics and effects state for each
 * reuse. Update eases the flight speed up once CheckDistance sets fly. OnTriggerEnter handles the
 * first player contact per enable: it frees the rigidbodies, hands the body to the floater script,
 * deflects the player and advances several level achievements.
 */
using UnityEngine;


public class Pelican : MonoBehaviour
{

    public float desiredSpeed;
    float speed;
    Transform pelicanTransform;
    Animator pelicanController;
    public float collisionRadius = 50.0f;
    SphereCollider collider;
    bool fly;

    bool hasTouched;
    float elapsedTime;
    public float journey;
    float zPos;

    // pooling particle FX
    PoolingSystem poolFX;
    GameObject poolObj;
    public GameObject featherFx;
    public GameObject foamFx;
    public bool isInWater = true;
    public Rigidbody[] rb;
    bool hasJumped;
    public AudioSource sound;
    public AudioClip[] soundClip;
    float distance;
    GameObject player;
    Transform playerTransform;
    public float scaredDistance;

    bool init;
    bool checkScared;
    Vector3 force;
    Rigidbody playerRb;
    float forceY;
    public Archimede floaterScript;
    public Transform rootTransform;
    private int soundClipLenght;

    /// <summary>
    /// The init guard limits the lookups and the InvokeRepeating schedule to the first Awake.
    /// Because Awake runs before the first OnEnable, the reset in OnEnable also runs on that first
    /// activation.
    /// </summary>
    void Awake()
    {
        if(!init)
        {
            // Kinematic bodies keep the ragdoll still and under animator control until a player
            // hit frees them.
            foreach(Rigidbody body in rb)
            {
                body.isKinematic = true;
            }

            checkScared = false;
            rootTransform.localPosition = new Vector3(0, 0, 0);
            // CheckDistance measures the distance to the transform of the object tagged "1".
            player = GameObject.FindWithTag("1");
            playerTransform = player.GetComponent<Transform>();
            hasJumped = false;
            fly = false;
            floaterScript.enabled = false;
            // Splash effects come from the PoolingSystem on the object tagged "6".
            poolObj = GameObject.FindWithTag("6");
            poolFX = poolObj.GetComponent<PoolingSystem>();
            pelicanTransform = GetComponent<Transform>();
            pelicanController = GetComponent<Animator>();
            pelicanController.enabled = true;
            featherFx.SetActive(false);
            foamFx.SetActive(false);
            // Float Random.Range gives 1.0..2.7 seconds to reach full speed; int Random.Range
            // gives desiredSpeed 26..36.
            journey = Random.Range(1.0f, 2.7f);
            desiredSpeed = Random.Range(26, 37);
            pelicanController.SetBool("Fly", false);

            // Distance is polled every 0.5 s rather than every frame, so take-off can lag the
            // player's approach by up to half a second.
            InvokeRepeating("CheckDistance", 0.1f, 0.5f);
            init = true;
            soundClipLenght = soundClip.Length;
        }
    }
    /// <summary>
    /// Resets the pelican for reuse from the pool; hasTouched is not reset here.
    /// </summary>
    void OnEnable()
    {
        if(init)
        {
            foreach (Rigidbody body in rb)
            {
                body.isKinematic = true;
            }

            rootTransform.localPosition = new Vector3(0, 0, 0);
            checkScared = false;
            floaterScript.enabled = false;
            fly = false;
            pelicanController.enabled = true;
            featherFx.SetActive(false);
            foamFx.SetActive(false);
            journey = Random.Range(1.0f, 2.7f);
            desiredSpeed = Random.Range(26, 37);
            // elapsedTime and speed are cleared so a reused pelican eases up from rest again.
            elapsedTime = 0;
            speed = 0;
            pelicanController.SetBool("Fly", false);
            hasJumped = false;
            foreach (Rigidbody body in rb)
            {
                body.isKinematic = true;
            }
        } 
    }

    // Update is called once per frame
    void Update()
    {
        if (fly)
        {
            // Moves along local -x at speed units per second and climbs speed / 150 per frame, so
            // the climb steepens as the bird speeds up.
            pelicanTransform.Translate(-speed * Time.deltaTime, speed / 150, 0);
            {
                if (elapsedTime < 4)
                {
                    // elapsedTime reaches 1 after journey seconds, and SmoothStep clamps its input
                    // to 0..1, so speed eases from 0 to desiredSpeed over that time and then
                    // holds. Example: with journey 2, after 1 s elapsedTime is 0.5 and speed is
                    // half of desiredSpeed. The update stops once elapsedTime reaches 4.
                    elapsedTime += Time.deltaTime / journey;
                    speed = Mathf.Lerp(0, desiredSpeed, Mathf.SmoothStep(0, 1, elapsedTime));
                }
            }
        }
    }
    void CheckDistance()
    {
        Vector3 locPos = playerTransform.position;
        distance = Vector3.Distance(pelicanTransform.position, locPos);
        // Every poll inside scaredDistance sets fly and the feathers again; checkScared limits the
        // achievement call to once per enable.
        if (distance < scaredDistance)
        {
            fly = true;
            // SetBool is skipped until the Animator is initialized.
            if(pelicanController.isInitialized)
            {
                pelicanController.SetBool("Fly", true);
            }
            if (!checkScared)
            {
                PlayerScript.Instance.Achievement(9, 24);
                checkScared = true;
            }
            featherFx.SetActive(true);
        }

    }
    /// <summary>
    /// Spawns the Plouf_FX splash from the FX pool, 2 units toward -z from the pelican, only while
    /// isInWater is set.
    /// </summary>
    public void PlayFX()
    {
        if(isInWater)
        {
            poolFX.InstantiateAPS("Plouf_FX", new Vector3(pelicanTransform.position.x, pelicanTransform.position.y, pelicanTransform.position.z - 2), Quaternion.identity);
        }
    }
    void OnTriggerEnter(Collider other)
    {

        // Only the object tagged "1" triggers the hit, and hasJumped limits it to once per enable.
        if (other.gameObject.CompareTag("1"))
        {
            if(!hasJumped)
            {
                // Int Random.Range excludes the max, so the index stays within 0..Length-1 of the
                // count cached in Awake.
                sound.PlayOneShot(soundClip[Random.Range(0, soundClipLenght)]);
                foreach (Rigidbody body in rb)
                {
                    body.isKinematic = false;
                }

                // Only the first body in rb gets the spin; the others just fall freely.
                rb[0].AddTorque(12000, 10000, 1000);
                pelicanController.enabled = false;
                floaterScript.enabled = true;
                playerRb = other.GetComponent<Rigidbody>();
                force = playerRb.velocity;
                forceY = force.y;

                // The push opposes the player's vertical motion: falling gives an upward force,
                // while rising or level gives a downward one, both with the same forward push.
                if (forceY < 0)
                {
                    playerRb.AddForce(416.66666f, 3333.3333f, 0);
                }
                else
                {
                    playerRb.AddForce(416.66666f, -3333.3333f, 0);
                }

                // Each of these blocks counts the hit toward one level achievement while it is
                // locked, unlocking it and notifying AchievementManagerV2 once completion reaches
                // goal; levels 21 and 28 count only while PlayerScript reports isFlying.
                if (AchievementManagerV2.Instance.level == 16 && !AchievementManagerV2.Instance.achievementList[46].unlocked)
                {
                    AchievementManagerV2.Instance.achievementList[46].completion++;
                    if (AchievementManagerV2.Instance.achievementList[46].completion >= AchievementManagerV2.Instance.achievementList[46].goal)
                    {
                        AchievementManagerV2.Instance.achievementList[46].unlocked = true;
                        AchievementManagerV2.Instance.CheckAchievements();
                        AchievementManagerV2.Instance.IngameObjValidation(46);
                    }
                }

                if (AchievementManagerV2.Instance.level == 21 && !AchievementManagerV2.Instance.achievementList[61].unlocked && PlayerScript.Instance.isFlying)
                {
                    AchievementManagerV2.Instance.achievementList[61].completion++;
                    if (AchievementManagerV2.Instance.achievementList[61].completion >= AchievementManagerV2.Instance.achievementList[61].goal)
                    {
                        AchievementManagerV2.Instance.achievementList[61].unlocked = true;
                        AchievementManagerV2.Instance.CheckAchievements();
                        AchievementManagerV2.Instance.IngameObjValidation(61);
                    }
                }

                if(AchievementManagerV2.Instance.level == 26 && !AchievementManagerV2.Instance.achievementList[77].unlocked)
                {
                    AchievementManagerV2.Instance.achievementList[77].completion++;
                    if (AchievementManagerV2.Instance.achievementList[77].completion >= AchievementManagerV2.Instance.achievementList[77].goal)
                    {
                        AchievementManagerV2.Instance.achievementList[77].unlocked = true;
                        AchievementManagerV2.Instance.CheckAchievements();
                        AchievementManagerV2.Instance.IngameObjValidation(77);
                    }
                }

                if (AchievementManagerV2.Instance.level == 28 && !AchievementManagerV2.Instance.achievementList[83].unlocked && PlayerScript.Instance.isFlying)
                {
                    AchievementManagerV2.Instance.achievementList[83].completion++;
                    if (AchievementManagerV2.Instance.achievementList[83].completion >= AchievementManagerV2.Instance.achievementList[83].goal)
                    {
                        AchievementManagerV2.Instance.achievementList[83].unlocked = true;
                        AchievementManagerV2.Instance.CheckAchievements();
                        AchievementManagerV2.Instance.IngameObjValidation(83);
                    }
                }
                hasJumped = true;
            }
            

           
        }
    }
}
