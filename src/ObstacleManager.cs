/*
 * Builds an endless track of pooled obstacles ahead of the player and, on a separate coroutine, a
 * repeating boss encounter. Start places a first easy obstacle and launches two coroutines that
 * both read the player position from PlayerScript.Instance. GameSequence runs the optional
 * tutorial wait and then the spawn loop. The spawn loop waits for the player to reach the newest
 * obstacle, then places the next one beyond it, choosing the pool by how far the player has run,
 * while counters insert cannons and flag pickups. BossSpawn alternates two bosses, each triggered
 * by distance travelled and kept running until its AI coroutine finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObstacleManager : MonoBehaviour {

	public float minSpawnDistance;
	public float maxSpawnDistance;
	public float startDistance;
	private GameObject poolObstacleObj;
	public PoolingSystem poolObstacleE;
	public PoolingSystem poolObstacleM;
	public PoolingSystem poolObstacleH;
	public PoolingSystem poolCanon;
	public PoolingSystem poolPickups;
	public GameObject[] pickups;
	public bool spawnObstacle = true;
	private bool spawnPickup;
	public PoolingSystem poolBoss;
	Transform lastObstacleTransform;
	public PoolingSystem poolObstacle;
	public bool canonSpawn;
	public int easyDistance = 1500;
	public int mediumDistance = 4000;
	public int hardDistance = 6500;
	public bool tutorial;
	int obstacleCounter = 0;
	int pickupCounter = 0;
	public int canonDistance;
	bool booster;
	float distanceOffset = 80;

	float spawnDistance;
	bool isBossEnded;
	/// <summary>
	/// Bound size of the newest obstacle, added to the gap so the next one is placed past its
	/// extent.
	/// </summary>
	float size;
	string bossName;

	public float bossDistance = 1000;
	public float PickupDistance = 1000;

	GameObject boss;
	GameObject canon;
	/// <summary>
	/// Newest spawned obstacle or cannon; each later placement is measured from its x position and
	/// its ObstacleModule bound size.
	/// </summary>
	GameObject lastObstacle;
	public GameObject gameManager;

	float lastObstPos;
	/// <summary>
	/// Player position that boss distance is measured from; moved 1500 ahead of the player after
	/// each boss trigger.
	/// </summary>
	float playerPosTemp;
	float canonPosTemp = 0;
	float bossDistanceTemp = 0;
	float playerPosX = 0;
	float playerPosXTemp = 0;
	float randomVal = 0;
	int randomnbr;

	public bool maincoroutine = true;

	public bool spawnBoss = true;

	string prefabName;
	/// <summary>
	/// Index picked last time, shared by all three difficulty pools, so the repeat check compares
	/// indexes across pools.
	/// </summary>
	int Lastrandomnbr;
	int bossNumber;
	public GameObject bossPanel;
	public UnityEngine.UI.Image bossPicto;
	public Sprite pirateBoatSprite;
	public Sprite squidySprite;

	bool switchMusic = false;

	// Use this for initialization
	void Start () {
		// The first obstacle must exist before the spawn loop runs, because SpawnObstacle reads
		// lastObstacle's position and ObstacleModule right after its 0.1 s wait.
		if(spawnObstacle){
		randomnbr = Random.Range(0,poolObstacleE.poolingItems.Length);
		prefabName = poolObstacleE.poolingItems[randomnbr].prefab.name; // Gets name of random gameobject inside poolingSystem Array 
		lastObstacle = poolObstacleE.InstantiateAPS(prefabName,new Vector3(startDistance,0,0), Quaternion.identity); // Spawn ramdom gameobject inside poolingsystem array with prefabName String
		playerPosX = 0;
		// Int Random.Range excludes the max, so a canonDistance of 5 becomes 5 to 9; this then
		// seeds the cannon threshold rolled for each obstacle.
		canonDistance = Random.Range(canonDistance,canonDistance*2);
		}
		StartCoroutine("GameSequence");
		StartCoroutine("BossSpawn");
	}

	IEnumerator GameSequence(){
		while(maincoroutine){
		// Tutorial returns at once when tutorial is false, and SpawnObstacle returns only once
		// spawnObstacle is false, so this outer loop repeats only after spawning stops.
		yield return StartCoroutine(Tutorial());
		yield return StartCoroutine(SpawnObstacle());// Game Loop
		}
	}

	IEnumerator SpawnObstacle(){
		yield return new WaitForSeconds(0.1f);
		while (spawnObstacle) {
			distanceOffset = size;
			spawnDistance = Random.Range(minSpawnDistance, maxSpawnDistance);
			// Position and size are read before waiting, so the next obstacle is placed relative
			// to the one the player is now approaching.
			lastObstPos = lastObstacle.transform.position.x;
			ObstacleModule getlastObstacleModule = lastObstacle.GetComponent<ObstacleModule>();
			size = getlastObstacleModule.boundSize;
			// Nothing new spawns until the player x reaches the newest obstacle, which paces
			// spawning with the player's progress.
			yield return StartCoroutine (MeterCounter());
			obstacleCounter++; //counts the number of the obstacle instantiated and resets it when it hits canondistance
			pickupCounter++;
			// The threshold is rerolled for each obstacle as a float between PickupDistance and
			// twice that; with the default 1000, at least 1000 obstacles pass before a pickup is
			// flagged. The flag stays set until a pickup is actually placed.
			if(pickupCounter >= Random.Range(PickupDistance,PickupDistance*2)){
				spawnPickup = true;
				pickupCounter = 0;
			}
			// Int range, so with canonDistance 6 the threshold is 6 to 11 on each check. A cannon
			// replaces the obstacle for this step and becomes lastObstacle.
			if (obstacleCounter >= Random.Range(canonDistance,canonDistance*2)) {
				lastObstacle = poolCanon.InstantiateAPS ("CanonRoot", new Vector3 (lastObstPos + spawnDistance + size, 0.8f, 0), Quaternion.identity);
				obstacleCounter = 0;
			}	else if (!canonSpawn) {
				if (PlayerScript.Instance.playerPos < easyDistance) {//Lvl 1
					randomnbr = Random.Range (0, poolObstacleE.poolingItems.Length);
					// A single reroll makes an immediate repeat less likely but does not rule it
					// out.
					if (randomnbr == Lastrandomnbr) {
						randomnbr = Random.Range (0, poolObstacleE.poolingItems.Length);
					}
					Lastrandomnbr = randomnbr;
					prefabName = poolObstacleE.poolingItems [randomnbr].prefab.name;
					lastObstacle = poolObstacleE	.InstantiateAPS (prefabName, new Vector3 (lastObstPos + spawnDistance + size, 0.8f, 0), Quaternion.identity);
					if(spawnPickup == true){
					int randompickups = Random.Range (0, poolPickups.poolingItems.Length);
					string pickupName = poolPickups.poolingItems [randompickups].prefab.name;
					ObstacleModule com = lastObstacle.GetComponent<ObstacleModule> ();
					// Without a pickupSpawner the flag stays true, so the next obstacle tries
					// again.
					if (com.pickupSpawner != null) {
						poolPickups.InstantiateAPS(pickupName, com.pickupSpawner.position,Quaternion.identity);
							
							
							spawnPickup = false;
						}
					}
				}
				// Mid tier from one Random.value roll: up to 0.2 easy, 0.2 to 0.85 medium, above
				// 0.85 hard. For example, a roll of 0.5 runs only the medium block.
				if (PlayerScript.Instance.playerPos > easyDistance && PlayerScript.Instance.playerPos < hardDistance) {//Lvl 2
					randomVal = Random.value;
					if (randomVal <= 0.2f) {
						randomnbr = Random.Range (0, poolObstacleE.poolingItems.Length);
						if (randomnbr == Lastrandomnbr) {
							randomnbr = Random.Range (0, poolObstacleE.poolingItems.Length);
						}

						Lastrandomnbr = randomnbr;
						prefabName = poolObstacleE.poolingItems [randomnbr].prefab.name;
						lastObstacle = poolObstacleE.InstantiateAPS (prefabName, new Vector3 (lastObstPos + spawnDistance + size, 0.8f, 0), Quaternion.identity);
					}
					// This easy pickup only runs when the easy block was chosen; the medium block
					// places its own pickup.
					if(spawnPickup == true && randomVal <= 0.2f){
						int randompickups = Random.Range (0, poolPickups.poolingItems.Length);
						string pickupName = poolPickups.poolingItems [randompickups].prefab.name;
						ObstacleModule com = lastObstacle.GetComponent<ObstacleModule> ();
						if (com.pickupSpawner != null) {
							poolPickups.InstantiateAPS(pickupName, com.pickupSpawner.position,Quaternion.identity);
							
							
							spawnPickup = false;
						}
					}
					if (randomVal >= 0.2f && randomVal <= 0.85f) {
						randomnbr = Random.Range (0, poolObstacleM.poolingItems.Length);
						if (randomnbr == Lastrandomnbr) {
							randomnbr = Random.Range (0, poolObstacleM.poolingItems.Length);
						}

						Lastrandomnbr = randomnbr;
						prefabName = poolObstacleM.poolingItems [randomnbr].prefab.name;
						lastObstacle = poolObstacleM.InstantiateAPS (prefabName,new Vector3 (lastObstPos + spawnDistance + size, 0.8f, 0), Quaternion.identity); // Instantiate Medium difficulty obstacle
						if(spawnPickup == true){
							int randompickups = Random.Range (0, poolPickups.poolingItems.Length);
							string pickupName = poolPickups.poolingItems [randompickups].prefab.name;
							ObstacleModule com = lastObstacle.GetComponent<ObstacleModule> ();
							if (com.pickupSpawner != null) {
								poolPickups.InstantiateAPS(pickupName, com.pickupSpawner.position,Quaternion.identity);
								
								spawnPickup = false;
							}
						}
					}
					if (randomVal > 0.85f && randomVal < 1f) {
						randomnbr = Random.Range (0, poolObstacleH.poolingItems.Length);
						if (randomnbr == Lastrandomnbr) {
							randomnbr = Random.Range (0, poolObstacleH.poolingItems.Length);
						}

						Lastrandomnbr = randomnbr;
						prefabName = poolObstacleH.poolingItems [randomnbr].prefab.name;
						lastObstacle = poolObstacleH.InstantiateAPS (prefabName,new Vector3 (lastObstPos + spawnDistance + size, 0.8f, 0), Quaternion.identity); // Instantiate Hard difficulty obstacle
					}
					// Runs for any roll while a pickup is still pending, placing it on whatever
					// lastObstacle now holds, which after a hard roll is the hard obstacle.
					if(spawnPickup == true){
						int randompickups = Random.Range (0, poolPickups.poolingItems.Length);
						string pickupName = poolPickups.poolingItems [randompickups].prefab.name;
						ObstacleModule com = lastObstacle.GetComponent<ObstacleModule> ();
						if (com.pickupSpawner != null) {
							poolPickups.InstantiateAPS(pickupName, com.pickupSpawner.position,Quaternion.identity);
							
							
							spawnPickup = false;
						}
					}
				}
				// Late tier from one roll: up to 0.1 easy, 0.1 to 0.85 hard, 0.85 and above
				// medium.
				if (PlayerScript.Instance.playerPos > hardDistance) {
					randomVal = Random.value;
					if (randomVal <= 0.1f) {
						randomnbr = Random.Range (0, poolObstacleE.poolingItems.Length);
						if (randomnbr == Lastrandomnbr) {
							randomnbr = Random.Range (0, poolObstacleE.poolingItems.Length);
						}

						Lastrandomnbr = randomnbr;
						prefabName = poolObstacleE.poolingItems [randomnbr].prefab.name;
						lastObstacle = poolObstacleE.InstantiateAPS (prefabName, new Vector3 (lastObstPos + spawnDistance + size, 0.8f, 0), Quaternion.identity);
					}
					if(spawnPickup == true && randomVal <= 0.1f){
						int randompickups = Random.Range (0, poolPickups.poolingItems.Length);
						string pickupName = poolPickups.poolingItems [randompickups].prefab.name;
						ObstacleModule com = lastObstacle.GetComponent<ObstacleModule> ();
						if (com.pickupSpawner != null) {
							poolPickups.InstantiateAPS(pickupName, com.pickupSpawner.position,Quaternion.identity);
							
							
							spawnPickup = false;
						}
					}
					if (randomVal >= 0.1f && randomVal <= 0.85f) {
						randomnbr = Random.Range (0, poolObstacleH.poolingItems.Length);
						if (randomnbr == Lastrandomnbr) {
							randomnbr = Random.Range (0, poolObstacleH.poolingItems.Length);
						}

						Lastrandomnbr = randomnbr;
						prefabName = poolObstacleH.poolingItems [randomnbr].prefab.name;
						lastObstacle = poolObstacleH.InstantiateAPS (prefabName,new Vector3 (lastObstPos + spawnDistance + size, 0.8f, 0), Quaternion.identity);
					}
					// Covers the hard roll; an easy roll also passes this test but normally
					// already placed its pickup in the block above.
					if(spawnPickup == true && randomVal <= 0.85f){
						int randompickups = Random.Range (0, poolPickups.poolingItems.Length);
						string pickupName = poolPickups.poolingItems [randompickups].prefab.name;
						ObstacleModule com = lastObstacle.GetComponent<ObstacleModule> ();
						if (com.pickupSpawner != null) {
							poolPickups.InstantiateAPS(pickupName, com.pickupSpawner.position,Quaternion.identity);
							
							
							spawnPickup = false;
						}
					}
					if (randomVal >= 0.85f && randomVal <= 1f) {
						randomnbr = Random.Range (0, poolObstacleM.poolingItems.Length);
						if (randomnbr == Lastrandomnbr) {
							randomnbr = Random.Range (0, poolObstacleM.poolingItems.Length);
						}

						Lastrandomnbr = randomnbr;
						prefabName = poolObstacleM.poolingItems [randomnbr].prefab.name;
						lastObstacle = poolObstacleM.InstantiateAPS (prefabName,new Vector3 (lastObstPos + spawnDistance + size, 0.8f, 0), Quaternion.identity);
					}
					// Runs for any roll while a pickup is still pending, so after a medium roll it
					// lands on the medium obstacle.
					if(spawnPickup == true){
						int randompickups = Random.Range (0, poolPickups.poolingItems.Length);
						string pickupName = poolPickups.poolingItems [randompickups].prefab.name;
						ObstacleModule com = lastObstacle.GetComponent<ObstacleModule> ();
						if (com.pickupSpawner != null) {
							poolPickups.InstantiateAPS(pickupName, com.pickupSpawner.position,Quaternion.identity);
							
							spawnPickup = false;
						}
					}
				}
			}
			// One frame between iterations.
			yield return null;
		}
	}
	int bossStage;
	IEnumerator BossSpawn(){
		yield return new WaitForSeconds(0.1f);
		while (spawnBoss) {
			yield return StartCoroutine (bossMeterCounter()); 
			// Starting from 0, this yields 1, 2, 1, 2 and so on, alternating the two cases below.
			if(bossNumber < 2){
				bossNumber ++;
			}else{
				bossNumber = 1;
			}
			switch (bossNumber){
			case 1:
				bossPicto.sprite = pirateBoatSprite;
				// With bossDistance 1000 the panel sits at x 1200 for case 1 and x 2200 for case
				// 2.
				bossPanel.transform.position = new Vector3(bossDistance+200*bossNumber,0.5f,40);
				bossName = "Squidy"; //Squidy
				break;
			case 2:
				bossPicto.sprite = squidySprite;
				bossPanel.transform.position = new Vector3(bossDistance*2+200,0.5f,40);
				bossName = "PirateBoss";
				switchMusic = true;
				break;
			}
			 
				int randomnbr = Random.Range (0, poolBoss.poolingItems.Length);
			// The prefab is looked up by bossName and spawned 120 units behind the player, raised
			// and pushed back in z.
			boss = poolBoss.InstantiateAPS (bossName, new Vector3 (PlayerScript.Instance.playerPos - 120, 5, 110), Quaternion.identity);
				// A frame for the boss's own Start, which finds what its AI uses.
				yield return null;
				Boss script = boss.GetComponent<Boss>();
				// The next boss cycle only begins after this boss's AI coroutine completes.
				yield return StartCoroutine(script.AI());
				yield return null;
			}
		yield return null;
	}
	
	IEnumerator MeterCounter(){
		// Also ends when spawning is switched off, so the spawn loop can exit even if the player
		// stops short.
		while (PlayerScript.Instance.playerPos < lastObstPos && spawnObstacle) {
			yield return null;
		}
	}
	
	IEnumerator bossMeterCounter(){

			// Example: with bossDistance 1000 and playerPosTemp 0, this ends once playerPos
			// exceeds 700.
			while (PlayerScript.Instance.playerPos - playerPosTemp <= bossDistance - 300) {
				yield return null;
			}
			// The fade-in runs on GameManager while the fixed 2 s wait gives it time before the
			// boss is spawned.
			GameManager.Instance.StartCoroutine("BossFadeIn");
			yield return new WaitForSeconds(2);

			// Continuing the example, a trigger at playerPos 760 sets this to 2260, so after the
			// boss's AI ends the next trigger needs playerPos above 2960.
			playerPosTemp = PlayerScript.Instance.playerPos+1500;
	}

	IEnumerator Tutorial(){
		// Adds 13 seconds of waiting in total, repeated before each SpawnObstacle pass while
		// tutorial is set.
		if (tutorial) {
			yield return new WaitForSeconds (4);
			yield return new WaitForSeconds (1f);
			yield return new WaitForSeconds (2f);
			yield return new WaitForSeconds (2f);
			yield return new WaitForSeconds (4);
		}
	}
}
