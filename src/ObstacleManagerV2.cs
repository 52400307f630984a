/*
 * Spawns the endless-run course ahead of the player from object pools and runs the boss
 * encounters. Start either begins the sequential BossAttack mode or places a first obstacle and
 * schedules ObstacleSpawner every 0.3 s. Each tick reads the player's x, asks CheckSpawn whether
 * the player has reached lastObstPos, and if so calls SpawnObstacle with a pool tier from
 * Difficulty. SpawnObstacle counts calls toward the cannon, land, leap, ice floe and pickup
 * thresholds, and each new item's x is chained onto lastObstacle. On boss levels CheckBoss and
 * SpawnBoss place a level-specific boss, and StopMeterCounter and StartMeterCounter pause and
 * resume scoring around it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;


public class ObstacleManagerV2 : MonoBehaviour
{
    private bool maincoroutine = true;
    /// <summary>
    /// SET SPAWNING SYSTEM BOOL
    /// </summary>
    /// 
    ///
    public bool tutorial = true;
    /// <summary>
    /// When false, ObstacleSpawner places nothing and raises resetObstacle, so the first placement
    /// after it turns true again starts from the player's x instead of from the old lastObstacle.
    /// </summary>
    public bool spawnObstacle = true;
    private bool trackDistance = true;
    public GameObject poolbossobj;

    /// <summary>
    /// SET START SPACING DISTANCES BEFORE OBSTACLES SPAWN
    /// </summary>
    /// 
    public float startDistance;

    /// <summary>
    /// SET MININUM AND MAXIMUM DISTANCE BETWEEN OBSTACLES WHEN SPAWN.
    /// </summary>
    /// 
    private float spawnDistance;
    /// <summary>
    /// Gap range added after the previous item's end; Randomize excludes the max, so the gap runs
    /// from minSpawnDistance to maxSpawnDistance - 1.
    /// </summary>
    public int minSpawnDistance;
    public int maxSpawnDistance;

    /// <summary>
    /// SET DISTANCE BEFORE NEW OBSTACLE SPAWN
    /// </summary>
    /// 
    private float size;
    /// <summary>
    /// Newest placed course item; SpawnObstacle reads its x and ObstacleModule.boundSize to place
    /// the next one, and its pickupSpawner to place pickups.
    /// </summary>
    private GameObject lastObstacle;
    private GameObject lastLand;
    /// <summary>
    /// Together with lastLandSize, marks where the current land piece ends; CheckSpawn clears
    /// landSpawned once the player passes lastLandPos + lastLandSize.
    /// </summary>
    private float lastLandPos;
    private float lastLandSize;
    private ObstacleModule lastLandModule;
    private float playerPosX;
    private int randomnbr;
    private float randomVal;
    /// <summary>
    /// canonDistance is re-rolled from canonDistMin to canonDistMax - 1 in Start and after every
    /// cannon roll, so the default here is replaced; like the other thresholds it counts
    /// SpawnObstacle calls, not world units.
    /// </summary>
    public int canonDistance = 16;
    public int canonDistMin = 10;
    public int canonDistMax = 50;
    private bool canon = true;
    private int leapDistance;
    /// <summary>
    /// On boss levels, CheckBoss fires once the player's x reaches this value.
    /// </summary>
    public int bossDistance = 1600;
    /// <summary>
    /// Overwritten in Start with 10..24 for the first land roll; later rolls draw from landDistMin
    /// to landDistMax - 1.
    /// </summary>
    public int landDistance = 1000;
    public int landDistMin = 1000;
    public int landDistMax = 3000;
    /// <summary>
    /// Range for leapDistance, the number of SpawnObstacle calls between requests for
    /// backGroundMngr.spawnLand.
    /// </summary>
    public int leapMin = 25;
    public int leapMax = 45;
    public int iceFloeMin = 35;
    public int iceFloeMax = 50;
    private int iceFloeDistance;
    /// <summary>
    /// Range for later pickupDistance values; the first one, set in Start, comes from 6..14
    /// instead.
    /// </summary>
    public int pickupMin = 10;
    public int pickupMax = 24;
    private int pickupDistance;
    /// <summary>
    /// Player x bounds that Difficulty uses to choose between the super easy, easy, medium and hard
    /// pools.
    /// </summary>
    public int superEasyDistance = 1000;
    public int easyDistance = 2500;
    public int mediumDistance = 4000;
    public int hardDistance = 6500;

    private string prefabName;

    private int canonCount;
    private float playerposTempBoss;
    private float playerposTempLand;

    private GameObject boss;
    private int bossNumber;
    private string bossName;
    private bool bossDone = false;

    /// <summary>
    /// CONDITIONS FOR BOSS
    /// </summary>
    /// 
    public bool bossAttack = false;
    public bool debugLog = false;
    public bool spawnboss = false;
    public bool bossSpawned = false;
    public bool bossObstacles = false;
    private bool landSpawned = false;
    private bool spawnPickup = false;

    public PoolingSystem poolObstacleSE;
    public PoolingSystem poolObstacleE;
    public PoolingSystem poolObstacleM;
    public PoolingSystem poolObstacleH;
    public PoolingSystem poolIceFloe;
    public PoolingSystem poolLand;
    public PoolingSystem poolCanon;
    public PoolingSystem poolBoss;
    public BackGround_ManagerV2 backGroundMngr;
    public PoolingSystem poolPickups;
    public GameObject[] pickups;

    /// <summary>
    /// BOSS SETTER
    /// </summary>
    /// 
    public Animator bossText;
    public Text bossTxt;
    /// <summary>
    /// Call counters compared against landDistance, leapDistance, iceFloeDistance and
    /// pickupDistance. SpawnObstacle increments all of them on each call, and each branch zeroes
    /// its own counter when it acts.
    /// </summary>
    private int landCound;
    private int leapCount;
    private int icefloeCount;
    private int pickupsCount;

    public Animator uiController;
    public GameObject diveTuto;

    /// <summary>
    /// Caches the pool sizes first, because SpawnObstacle uses them to index the pools. In
    /// BossAttack mode it starts the first boss, hides coins and score, and never schedules
    /// ObstacleSpawner. Otherwise it sets up cannons, places the first obstacle at startDistance
    /// and schedules the spawner.
    /// </summary>
    void Start()
    {
        poolSELengh = poolObstacleSE.poolingItems.Length;
        poolELengh = poolObstacleE.poolingItems.Length;
        poolMLengh = poolObstacleM.poolingItems.Length;
        poolHLengh = poolObstacleH.poolingItems.Length;
        poolILengh = poolIceFloe.poolingItems.Length;
        poolLLengh = poolLand.poolingItems.Length;

        if (bossAttack)
        {
            BossAttack();
            GameManager.Instance.coins.SetActive(false);
            GameManager.Instance.Score.SetActive(false);
            poolbossobj.SetActive(true);
        } else
        {
            // On a boss level whose currentAchievements[2] is still locked, cannons are switched
            // off for this run and the boss pool object is shown.
            if (bossLevel && !AchievementManagerV2.Instance.currentAchievements[2].unlocked)
            {
                canon = false;
                poolbossobj.SetActive(true);
            }
            else
            {
                canon = true;
                poolbossobj.SetActive(false);
            }

            if (spawnObstacle)
            {
                // The first obstacle comes from the super easy pool at x = startDistance, and its
                // boundSize seeds size.
                prefabName = poolObstacleSE.poolingItems[Randomize(0, poolObstacleSE.poolingItems.Length)].prefab.name;
                lastObstacle = poolObstacleSE.InstantiateAPS(prefabName, new Vector3(startDistance, 0, 0), Quaternion.identity);
                ObstacleModule obstacleModule = lastObstacle.GetComponent<ObstacleModule>();
                size = obstacleModule.boundSize;
            }

            // Initial thresholds, all counted in SpawnObstacle calls. Randomize excludes the max,
            // so for example pickupDistance is 6..14 and landDistance is 10..24.
            landDistance = Randomize(10, 25);
            iceFloeDistance = Randomize(iceFloeMin, iceFloeMax);
            pickupDistance = Randomize(6, 15);
            canonDistance = Randomize(canonDistMin, canonDistMax);
            leapDistance = Randomize(leapMin, leapMax);
            // ObstacleSpawner first runs 0.1 s after Start and then every 0.3 s. InvokeRepeating
            // looks the method up by its name string, so renaming the method breaks the schedule.
            InvokeRepeating("ObstacleSpawner", 0.1f, 0.3f);
        }
    }
    void DebugMessage(string message)
    {
        if (debugLog)
        {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// Returns true only when no boss has been handled or spawned, no land piece is active and the
    /// player has reached bossDistance. Setting bossDone on that path makes later calls return
    /// false.
    /// </summary>
    bool CheckBoss()
    {
        if (!bossDone)
        {
            if (!bossSpawned)
            {
                if (!landSpawned)
                {
                    if (playerPosX >= bossDistance)
                    {
                        bossDone = true;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Int overload of Random.Range, so the result runs from min to max - 1; for example
    /// Randomize(10, 25) gives 10..24, and equal bounds return min.
    /// </summary>
    int Randomize(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// Uniform value in 0..1 inclusive, used by Difficulty for its weighted tier picks.
    /// </summary>
    float RandomizeFloat()
    {
        return UnityEngine.Random.value;
    }

    /// <summary>
    /// Also clears landSpawned once the player is past the end of the last land piece, which
    /// reopens the leap and ice floe branches of SpawnObstacle.
    /// </summary>
    bool CheckSpawn()
    {
        if(landSpawned)
        {
            if (playerPosX >= lastLandPos + lastLandSize )
            {
                 landSpawned = false;
            }        
        }
              
        // lastObstPos is the x of the item that was newest when SpawnObstacle last ran, so a new
        // item is placed once the player reaches it. Example: with the first obstacle at
        // startDistance 100 and lastObstPos still 0, a player at x ≥ 0 spawns on the first tick,
        // which moves lastObstPos to 100; the next spawn then waits until the player reaches 100.
        if (playerPosX >= lastObstPos)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Maps the current state to a pool tier for SpawnObstacle: 4 (ice floe) while iceFloeSpawn is
    /// set, 0 while bossObstacles is set, and otherwise a tier taken from the player's x, with
    /// random mixing in the upper bands.
    /// </summary>
    int Difficulty()
    {         
        if (iceFloeSpawn)
        {
            return 4;
        }
        else
        {
            if (bossObstacles)
            {
                return 0;
            }
            else
            {
                // Bands are tested in order, so a boundary value goes to the lower band; for
                // example x = 2500 returns 1 and never reaches the medium roll.
                if (playerPosX <= superEasyDistance)
                {
                    return 0;
                }
                if (playerPosX <= easyDistance)
                {
                    return 1;
                }
                if (playerPosX >= easyDistance && playerPosX <= mediumDistance)
                {
                    // 80% medium and 20% easy; for example, at x = 3000 a roll of 0.1 returns 1.
                    if (RandomizeFloat() >= 0.2f)
                    {
                        return 2;
                    }
                    else
                    {
                        return 1;
                    }
                }
                if (playerPosX >= mediumDistance && playerPosX <= hardDistance)
                {
                    if (RandomizeFloat() >= 0.2f)
                    {
                        return 3;
                    }
                    else
                    {
                        return 2;
                    }
                }
                if (playerPosX >= hardDistance)
                {
                    // Past hardDistance the mix is 65% hard and 35% medium.
                    if (RandomizeFloat() >= 0.35f)
                    {
                        return 3;
                    }
                    else
                    {
                        return 2;
                    }
                }

                return 1;
            }
        }
    }

    /// <summary>
    /// Places the next course item after lastObstacle. It first takes the previous x and length, or
    /// the player's x and a fixed length of 80 on reset, and may add a pickup. It then runs the
    /// first branch whose conditions hold, in the order cannon, land, leap, ice floe, and falls
    /// through to a tiered obstacle only when none does. A branch that places nothing leaves
    /// lastObstacle unchanged, so CheckSpawn stays true and the next tick tries again.
    /// </summary>
    void SpawnObstacle(int difficulty, bool reset)
    {
        // Every call counts toward all five thresholds, whichever branch runs.
        canonCount++;
        leapCount++;
        icefloeCount++;
        pickupsCount++;
        landCound++;

        // A reset starts the chain at the player's x and treats the previous item as 80 units
        // long, so a cannon or tiered obstacle lands at least 80 + minSpawnDistance ahead of the
        // player.
        if (reset) // cas spawn premier obstacle
        {
            lastObstPos = playerPosX;
            size = 80;
            reset = false;
        }
        else
        {
            // Example: a previous obstacle at x 500 with boundSize 40, minSpawnDistance 20 and
            // maxSpawnDistance 60 puts the next tiered obstacle at x 560..599.
            lastObstPos = lastObstacle.transform.position.x; // calcul position x du precedent obstacle 
            ObstacleModule obstacleModule = lastObstacle.GetComponent<ObstacleModule>();
            size = obstacleModule.boundSize;// calcul la taille de du dernier obstacle
        }

        // The pickup goes on the previous item's pickupSpawner. When that item has none, the
        // counter is not reset, so the next call tries again on the next item.
        if(pickupsCount >= pickupDistance && !bossSpawned)
        {
            randomPickup = UnityEngine.Random.Range(0, poolPickups.poolingItems.Length);
            pickupName = poolPickups.poolingItems[randomPickup].prefab.name;
            ObstacleModule objModule = lastObstacle.GetComponent<ObstacleModule>();
            if (objModule.pickupSpawner != null)
            {
                poolPickups.InstantiateAPS(pickupName, objModule.pickupSpawner.position, Quaternion.identity);
                spawnPickup = false;
                pickupsCount = 0;
                pickupDistance = Randomize(pickupMin,pickupMax);
            }           
        }

        // Cannons are skipped during a boss, when Start switched them off, and while ice floes
        // spawn. A roll of 0.40 or more (60%) places the cannon. Either way the counter and
        // threshold are reset, so a failed roll waits a full new interval.
        if (canonCount >= canonDistance && !bossSpawned && canon && !iceFloeSpawn)
        {

            canonRand = UnityEngine.Random.value;

            if(canonRand >= 0.40f)
            {
                lastObstacle = poolCanon.InstantiateAPS("CanonRoot", new Vector3(lastObstPos + Randomize(minSpawnDistance, maxSpawnDistance) + size, 0, 0), Quaternion.identity);
                canonCount = 0;
                canonDistance = Randomize(canonDistMin, canonDistMax);
            }
            else
            {
                canonCount = 0;
                canonDistance = Randomize(canonDistMin, canonDistMax);
            }
                
        }
        else if (landCound >= landDistance && !bossSpawned && !iceFloeSpawn && !backGroundMngr.spawnLand)
        {
            // Land wins 65% of rolls (a value above 0.35). It is placed 250 units past the
            // previous item's end instead of at a random gap, and its start and length are
            // recorded so CheckSpawn can tell when the player has left it.
            landRand = UnityEngine.Random.value;
            if (landRand > 0.35f)
            {
                prefabName = poolLand.poolingItems[Randomize(0, poolLLengh)].prefab.name;
                 lastObstacle = poolLand.InstantiateAPS(prefabName, new Vector3(lastObstPos + 250 + size, 0, 0), Quaternion.identity);
                lastLand = lastObstacle;
                lastLandPos = lastLand.transform.position.x;
                lastLandModule = lastLand.GetComponent<ObstacleModule>();
                lastLandSize = lastLandModule.boundSize;
                landCound = 0;
                landDistance = Randomize(landDistMin, landDistMax);
                // While this is true, CheckBoss and the leap and ice floe branches hold off.
                landSpawned = true;
            }
            else
            {
                landCound = 0;
                landDistance = Randomize(landDistMin, landDistMax);
                landSpawned = false;
            }
            
          
        }

        else if (leapCount >= leapDistance && !bossSpawned && !landSpawned && !iceFloeSpawn && !backGroundMngr.spawnLand)
        {
            // No item is placed here. The flag hands the leap to BackGround_ManagerV2, and while
            // it stays true the land and leap branches are skipped.
            backGroundMngr.spawnLand = true;
            leapCount = 0;
            leapDistance = Randomize(leapMin, leapMax);
        }
        else if (icefloeCount >= iceFloeDistance && !bossSpawned && !landSpawned)
        {
            // Only a value above 0.65 (35%) requests ice floes from the background manager. A
            // failed roll keeps the counter, so later calls come back here and place nothing until
            // a roll succeeds, unless an earlier branch takes the call.
            floeRand = UnityEngine.Random.value;
            if (floeRand > 0.65f)
            {
                backGroundMngr.iceFloe = true;
                icefloeCount = 0;
                iceFloeDistance = Randomize(iceFloeMin, iceFloeMax);
            }
            
            
        }
        else
        {

            // Each tier draws a random prefab name from its own pool and places it at the previous
            // x, plus that item's length, plus a random gap.
            switch (difficulty) // active l'obstacle suivant la difficulté
            {
                
                case 0: // superEasy
                    prefabName = poolObstacleSE.poolingItems[Randomize(0, poolSELengh)].prefab.name;
                    lastObstacle = poolObstacleSE.InstantiateAPS(prefabName, new Vector3(lastObstPos + Randomize(minSpawnDistance, maxSpawnDistance) + size, 0, 0), Quaternion.identity);
                    break;

                case 1: // easy
                    prefabName = poolObstacleE.poolingItems[Randomize(0, poolELengh)].prefab.name;
                    lastObstacle = poolObstacleE.InstantiateAPS(prefabName, new Vector3(lastObstPos + Randomize(minSpawnDistance, maxSpawnDistance) + size, 0, 0), Quaternion.identity);
                    break;
                    
                case 2: // medium
                    prefabName = poolObstacleM.poolingItems[Randomize(0, poolMLengh)].prefab.name;
                    lastObstacle = poolObstacleM.InstantiateAPS(prefabName, new Vector3(lastObstPos + Randomize(minSpawnDistance, maxSpawnDistance) + size, 0, 0), Quaternion.identity);
                    break;

                case 3: // Hard
                    prefabName = poolObstacleH.poolingItems[Randomize(0, poolHLengh)].prefab.name;
                    lastObstacle = poolObstacleH.InstantiateAPS(prefabName, new Vector3(lastObstPos + Randomize(minSpawnDistance, maxSpawnDistance) + size, 0, 0), Quaternion.identity);
                    break;
                case 4: // ice floe
                    prefabName = poolIceFloe.poolingItems[Randomize(0, poolILengh)].prefab.name;
                    lastObstacle = poolIceFloe.InstantiateAPS(prefabName, new Vector3(lastObstPos + Randomize(minSpawnDistance, maxSpawnDistance) + size, 0, 0), Quaternion.identity);
                    break;
            }
        }
    }

    /// <summary>
    /// Starts at 0, so the calls run the bosses 1 to 5 in order and the sixth ends the game.
    /// </summary>
    int bossAttackCounter = 0;
    private bool bossAttackSpawned;
  
    /// <summary>
    /// Moves bossAttackCounter to the next boss and spawns it from poolBoss relative to the
    /// player's x, with its localized title and an emoji. Each case shows the title object and
    /// fades in through GameManager; the last two also stop the distance counter and set
    /// bossObstacles, so Difficulty keeps to the super easy pool.
    /// </summary>
    public void BossAttack()
    {
        bossAttackCounter = bossAttackCounter + 1;
        if (bossAttackCounter < 6)
        {
            switch (bossAttackCounter)
            {
                case 1:
                    bossHeartObj.SetActive(true);
                    bossTextObj.SetActive(true);
                    GameManager.Instance.StartCoroutine("BossFadeIn");
                    bossName = "PirateBoss";
                    boss = poolBoss.InstantiateAPS(bossName, new Vector3(PlayerScript.Instance.playerPos - 250, 5, 110), Quaternion.identity);
                    bossTxt.text = LocalizationText.GetText("pirate");
                    bossText.SetBool("Start", true);
                    PlayerScript.Instance.emoji.EmojiDisplay(4);
                    break;
                case 2:
                    // Unlike the other cases, the second boss hides the heart object.
                    bossHeartObj.SetActive(false);
                    bossTextObj.SetActive(true);
                    GameManager.Instance.StartCoroutine("BossFadeIn");
                    bossName = "Squidy";
                    boss = poolBoss.InstantiateAPS(bossName, new Vector3(PlayerScript.Instance.playerPos - 110, 5, 110), Quaternion.identity);
                    bossTxt.text = LocalizationText.GetText("squid");
                    bossText.SetBool("Start", true);
                    PlayerScript.Instance.emoji.EmojiDisplay(5);
                    break;
                case 3:
                    bossHeartObj.SetActive(true);
                    bossTextObj.SetActive(true);
                    GameManager.Instance.StartCoroutine("BossFadeIn");
                    bossName = "Craby";
                    // This boss is placed at z 0, not at z 110 like the first two.
                    boss = poolBoss.InstantiateAPS(bossName, new Vector3(PlayerScript.Instance.playerPos + -110, 5, 0), Quaternion.identity);
                    bossTxt.text = LocalizationText.GetText("crab");
                    bossText.SetBool("Start", true);
                    PlayerScript.Instance.emoji.EmojiDisplay(6);
                    break;
                case 4:
                    bossHeartObj.SetActive(true);
                    bossTextObj.SetActive(true);
                    GameManager.Instance.StartCoroutine("BossFadeIn");
                    bossName = "LightFish";
                    boss = poolBoss.InstantiateAPS(bossName, new Vector3(PlayerScript.Instance.playerPos, 0, 0), Quaternion.identity);
                    bossTxt.text = LocalizationText.GetText("lightFish");
                    bossText.SetBool("Start", true);
                    PlayerScript.Instance.emoji.EmojiDisplay(9);
                    StopMeterCounter();
                    bossObstacles = true;

                    break;
                case 5:
                    bossHeartObj.SetActive(true);
                    bossTextObj.SetActive(true);
                    GameManager.Instance.StartCoroutine("BossFadeIn");
                    bossName = "Alien";
                    boss = poolBoss.InstantiateAPS(bossName, new Vector3(PlayerScript.Instance.playerPos, 0, 0), Quaternion.identity);
                    bossTxt.text = LocalizationText.GetText("alien");
                    bossText.SetBool("Start", true);
                    PlayerScript.Instance.emoji.EmojiDisplay(7);
                    StopMeterCounter();
                    bossObstacles = true;
                    break;

            }
        } else
        {
            // Past the last boss, the call starts the EndGame coroutine instead of spawning.
            GameManager.Instance.StartCoroutine("EndGame");
        }
    }
    /// <summary>
    /// Spawns the boss for the current achievement level (5, 10, 15, 20 or 30) while that level's
    /// boss achievement is still locked. The five checks run independently, so every failing check
    /// writes bossSpawned false and bossDone true, even after an earlier check placed a boss;
    /// ObstacleSpawner then sets bossSpawned from boss.
    /// </summary>
    void SpawnBoss()
    {

        if (AchievementManagerV2.Instance.level == 5 && !AchievementManagerV2.Instance.achievementList[14].unlocked)
        {
            bossHeartObj.SetActive(true);
            bossTextObj.SetActive(true);
            GameManager.Instance.StartCoroutine("BossFadeIn");
            bossName = "PirateBoss";
            boss = poolBoss.InstantiateAPS(bossName, new Vector3(PlayerScript.Instance.playerPos - 250, 5, 110), Quaternion.identity);
            bossTxt.text = LocalizationText.GetText("pirate");
            bossText.SetBool("Start", true);

            // The emoji is skipped when the player has already died.
            if (GameManager.Instance.isDead == false)
            {
                PlayerScript.Instance.emoji.EmojiDisplay(4);
            }

            // Stops score counting and stores the distance, so StartMeterCounter can measure from
            // this point.
            StopMeterCounter();
        }
        else
        {
            bossSpawned = false;
            bossDone = true;
        }

        if (AchievementManagerV2.Instance.level == 10 && !AchievementManagerV2.Instance.achievementList[29].unlocked)
        {
            bossHeartObj.SetActive(true);
            bossTextObj.SetActive(true);
            GameManager.Instance.StartCoroutine("BossFadeIn");
            bossName = "Squidy";
            boss = poolBoss.InstantiateAPS(bossName, new Vector3(PlayerScript.Instance.playerPos - 110, 5, 110), Quaternion.identity);
            bossTxt.text = LocalizationText.GetText("squid");
            bossText.SetBool("Start", true);
            if (GameManager.Instance.isDead == false)
            {
                PlayerScript.Instance.emoji.EmojiDisplay(5);
            }

            StopMeterCounter();
        }
        else
        {
            bossSpawned = false;
            bossDone = true;
        }

        if (AchievementManagerV2.Instance.level == 15 && !AchievementManagerV2.Instance.achievementList[44].unlocked)
        {
            bossHeartObj.SetActive(true);
            bossTextObj.SetActive(true);
            GameManager.Instance.StartCoroutine("BossFadeIn");
            bossName = "Craby";
            boss = poolBoss.InstantiateAPS(bossName, new Vector3(PlayerScript.Instance.playerPos + -110, 5, 0), Quaternion.identity);
            bossTxt.text = LocalizationText.GetText("crab");
            bossText.SetBool("Start", true);
            if (GameManager.Instance.isDead == false)
            {
                PlayerScript.Instance.emoji.EmojiDisplay(6);
            }

            StopMeterCounter();
            // Levels 15, 20 and 30 set bossObstacles, so Difficulty keeps to the super easy pool;
            // levels 5 and 10 do not.
            bossObstacles = true;

        }
        else
        {
            bossSpawned = false;
            bossDone = true;
        }

        if (AchievementManagerV2.Instance.level == 20 && !AchievementManagerV2.Instance.achievementList[59].unlocked)
        {
            bossHeartObj.SetActive(true);
            bossTextObj.SetActive(true);
            GameManager.Instance.StartCoroutine("BossFadeIn");
            bossName = "LightFish";
            boss = poolBoss.InstantiateAPS(bossName, new Vector3(PlayerScript.Instance.playerPos, 0, 0), Quaternion.identity);
            bossTxt.text = LocalizationText.GetText("lightFish");
            bossText.SetBool("Start", true);
            if (GameManager.Instance.isDead == false)
            {
                PlayerScript.Instance.emoji.EmojiDisplay(9);
            }

            StopMeterCounter();
            bossObstacles = true;

        }
        else
        {
            bossSpawned = false;
            bossDone = true;
        }

        if (AchievementManagerV2.Instance.level == 30 && !AchievementManagerV2.Instance.achievementList[89].unlocked)
        {
            bossHeartObj.SetActive(true);
            bossTextObj.SetActive(true);
            GameManager.Instance.StartCoroutine("BossFadeIn");
            bossName = "Alien";
            boss = poolBoss.InstantiateAPS(bossName, new Vector3(PlayerScript.Instance.playerPos, 0, 0), Quaternion.identity);
            bossTxt.text = LocalizationText.GetText("alien");
            bossText.SetBool("Start", true);
            if (GameManager.Instance.isDead == false)
            {
                PlayerScript.Instance.emoji.EmojiDisplay(7);
            }

            StopMeterCounter();
            bossObstacles = true;
        }
        else
        {
            bossSpawned = false;
            bossDone = true;
        }
    }

    /// <summary>
    /// Raised by ObstacleSpawner while spawning is off; the next enabled tick consumes it by
    /// calling SpawnObstacle with reset set to true.
    /// </summary>
    public bool resetObstacle;
    /// <summary>
    /// X of the item that was newest when SpawnObstacle last ran; CheckSpawn spawns once the player
    /// reaches it.
    /// </summary>
    private float lastObstPos;
    public bool bossLevel;

    /// <summary>
    /// FINAl DISTANCE
    /// </summary>
    public float tempDistance;
    public float tempStartDistance;
    public float finalDistance;

    public GameObject bossHeartObj;
    public GameObject bossTextObj;

    /// <summary>
    /// Pauses scoring and saves GameManager.distance into tempDistance, which StartMeterCounter
    /// subtracts later.
    /// </summary>
    public void StopMeterCounter()
    {
        GameManager.Instance.getScore = false;
        tempDistance = GameManager.Instance.distance;
        uiController.SetBool("StopCounter", true);
    }
    public void StartMeterCounter()
    {
        tempStartDistance = PlayerScript.Instance.playerPos;
        // Example: pausing with distance 1500 and resuming with the player at x 1900 gives
        // finalDistance 400.
        finalDistance = tempStartDistance - tempDistance;
        GameManager.Instance.getScore = true;
        uiController.SetBool("StopCounter", false);
    }
    private float canonRand;
    private float landRand;
    /// <summary>
    /// Makes Difficulty pick the ice floe pool and blocks the cannon, land and leap branches.
    /// </summary>
    public bool iceFloeSpawn = false;
    private float floeRand;

    /// <summary>
    /// Scheduled tick; it does nothing while GameManager reports the player dead.
    /// </summary>
    public void ObstacleSpawner()
    {
        if (!GameManager.Instance.isDead)
        {
            playerPosX = PlayerScript.Instance.playerPos;
            if (spawnObstacle)
            {
                // A reset placement runs before CheckSpawn in the same tick. Because it sets
                // lastObstPos to the player's x, CheckSpawn then returns true and a second item is
                // placed right away.
                if (resetObstacle)
                {
                    SpawnObstacle(Difficulty(), true);
                    resetObstacle = false;                    
                }

                if (CheckSpawn())
                {
                    SpawnObstacle(Difficulty(), false);
                }
            }
            else
            {
                if(!spawnObstacle && !resetObstacle)
                {
                    resetObstacle = true;
                }
            }
            // Boss checks run even while obstacle spawning is off.
            if (bossLevel)
            {
                // bossSpawned stays true only when SpawnBoss placed a boss.
                if (CheckBoss() && !bossSpawned)
                {
                    SpawnBoss();
                    bossSpawned = boss != null;
                }
            }


        }
    }

    public GameObject tutoModules;

    /// <summary>
    /// Pool sizes cached in Start. SpawnObstacle passes them to Randomize as the exclusive upper
    /// bound, so each index is valid for a non-empty pool.
    /// </summary>
    private int poolSELengh;
    private int poolELengh;
    private int poolMLengh;
    private int poolHLengh;
    private int poolILengh;
    private int poolLLengh;
    private int randomPickup;
    private string pickupName;
}
