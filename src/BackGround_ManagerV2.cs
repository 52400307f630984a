/*
 * Builds the scenery ahead of the player from object pools. Start caches the pool sizes, lays
 * three water and seabed sections 200 units apart and starts two coroutines. Water runs while the
 * game is marked as started. Each time MeterCounter reports enough progress, it appends the next
 * section after lastWaterPos: plain water, an optional land leap, or an ice floe run framed by
 * start and stop pieces. Layer1 loops forever on fixed delays, dropping random background,
 * seaweed, seabed, seagull and fish prefabs at set offsets ahead of the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BackGround_ManagerV2 : MonoBehaviour
{
	public GameObject player;
	public int iceFloeNbr=5;
	public bool spawnLand;
	float distanceTraveled;
	bool iceFloeStart = true;
	Vector3 playerpos;
	
	public GameObject gameManager;
	public bool iceFloe;
	public PoolingSystem waterPlane;
	public PoolingSystem landPool;
	public PoolingSystem layer1;
	public PoolingSystem layer2;
	public PoolingSystem cloudLayer;
	public PoolingSystem coinLayer;
	public PoolingSystem underSeaLayer;
	public PoolingSystem seaWeed;
	public PoolingSystem birdsLayer;
	public PoolingSystem fishBoids;
	public PoolingSystem underSeaStuff;
	public PoolingSystem leapPool;
	int layer1Lengh;
	int layer2Lengh;
	int seaWeedLengh;
	int fishBoidsLengh;
	int underseaStuffLengh;
	int iceFloeNbrTemp;
		
	float meterCounter;
	
	GameObject lastWaterPos;
	Transform playerTransform;
	string prefabName;
	GameObject listPrefab;
	int randomnbr;
	int Lastrandomnbr;
	bool icefloeTile;

	void Start () 
	{
		layer1Lengh=layer1.poolingItems.Length;
		layer2Lengh=layer2.poolingItems.Length;
		seaWeedLengh=seaWeed.poolingItems.Length;
		fishBoidsLengh=fishBoids.poolingItems.Length;
		underseaStuffLengh=underSeaStuff.poolingItems.Length;
		
		playerTransform=player.GetComponent<Transform>();
		waterPlane.InstantiateAPS("WaterPlane02",new Vector3(400.2f,0,0),Quaternion.identity);
		waterPlane.InstantiateAPS("WaterPlane02",new Vector3(600.2f,0,0),Quaternion.identity);
		lastWaterPos=waterPlane.InstantiateAPS("WaterPlane02",new Vector3(800.2f,0,0),Quaternion.identity);
		underSeaLayer.InstantiateAPS("USR02",new Vector3(400,-12,35),Quaternion.identity);
		underSeaLayer.InstantiateAPS("USR02",new Vector3(600,-12,35),Quaternion.identity);
		underSeaLayer.InstantiateAPS("USR02",new Vector3(800,-12,35),Quaternion.identity);
		
		StartCoroutine(Water());
		StartCoroutine(Layer1());
		// The integer overload of Random.Range excludes its upper bound, so the first ice floe run
		// length is 5 to 9; later runs get 5 or 6.
		iceFloeNbr=Random.Range(5,10);
	}
	
	IEnumerator Water()
	{
		// The condition is only checked between sections. If the game is not yet started when
		// Start runs, nothing is appended after the first three sections.
		while(GameManager.Instance.gameStarted) 
		{
			yield return StartCoroutine(MeterCounter());
			Debug.Log(iceFloe);
		Debug.Log(iceFloeNbrTemp);

			if(!iceFloe)
			{
				Debug.Log("SpawnWater");
				// Each surface piece sits 200 units past lastWaterPos, and every surface spawn in
				// this loop reassigns it, so the pieces chain one after another.
				lastWaterPos=waterPlane.InstantiateAPS("WaterPlane02",new Vector3(lastWaterPos.transform.position.x+200,0,0),Quaternion.identity);
				underSeaLayer.InstantiateAPS("USR02",new Vector3(lastWaterPos.transform.position.x,-12,43),Quaternion.identity);
				iceFloe=false;
				icefloeTile=true;		
			}

			// This runs in the same pass as plain water, so the leap lands 200 units past that
			// water section. Clearing spawnLand limits it to one leap.
			if(spawnLand&&!iceFloe)
			{
				lastWaterPos=leapPool.InstantiateAPS("Leap_01",new Vector3(lastWaterPos.transform.position.x+200,0,0),Quaternion.identity);
				spawnLand=false;
			}
			
			if(iceFloe)
			{
					// A run places iceFloeNbr + 1 ITile pieces. With iceFloeNbr 5, the count goes
					// from 0 to 6 over six passes, the first of which also lays Istart. The
					// seventh pass lays Istop.
					if(iceFloeNbrTemp<=iceFloeNbr)
					{
						if(iceFloeStart){
							Debug.Log("ifloeStart");
							lastWaterPos=waterPlane.InstantiateAPS("Istart",new Vector3(lastWaterPos.transform.position.x+200,0,0),Quaternion.identity);
							iceFloeStart=false;
							icefloeTile=true;		
							underSeaLayer.InstantiateAPS("USR02",new Vector3(lastWaterPos.transform.position.x,-12,43),Quaternion.identity);
						}
						if(icefloeTile)
						{
							iceFloeNbrTemp++;
							lastWaterPos=waterPlane.InstantiateAPS("ITile",new Vector3(lastWaterPos.transform.position.x+200,0,0),Quaternion.identity);
							underSeaLayer.InstantiateAPS("USR02",new Vector3(lastWaterPos.transform.position.x,-12,43),Quaternion.identity);
						}
				}
				else
				{
					// Ending the run clears iceFloe, so the next pass returns to plain water.
					// Resetting the counter and iceFloeStart makes a later run open with a fresh
					// Istart.
					icefloeTile=false;
					iceFloe=false;
					lastWaterPos=waterPlane.InstantiateAPS("Istop",new Vector3(lastWaterPos.transform.position.x+200,0,0),Quaternion.identity);
					underSeaLayer.InstantiateAPS("USR02",new Vector3(lastWaterPos.transform.position.x,-12,43),Quaternion.identity);
					iceFloeNbr=Random.Range(5,7);
					iceFloeNbrTemp=0;
					iceFloeStart = true;
				Debug.Log("ifloeStop");
				}		
			}
		}	
	}
	
	IEnumerator Layer1()
	{
		while (true) 
		{
			yield return new WaitForSeconds(6f);
			// The index runs from 0 to length - 1. A repeat of the last index gets one reroll,
			// which can still return the same index.
			randomnbr = Random.Range(0, layer1Lengh);
				if(randomnbr == Lastrandomnbr)
				{
					randomnbr = Random.Range(0,layer1Lengh);
				}
				Lastrandomnbr = randomnbr;
				prefabName=layer1.poolingItems[randomnbr].prefab.name;
				layer1.InstantiateAPS(prefabName, new Vector3(playerTransform.position.x+650 , 0,Random.Range(60,600)), Quaternion.Euler(Random.Range(-20,20), Random.Range(-40,40), 0));			
			// Integer Random.Range waits 1 or 2 s. One loop lasts 6 + (1 or 2) + 3 + 2 + 4 + 2 + 5
			// = 23 or 24 s.
			yield return new WaitForSeconds(Random.Range(1,3));
				// The reroll check compares against Lastrandomnbr as the layer 1 step just left
				// it.
				randomnbr = Random.Range(0,layer2Lengh);
				if(randomnbr == Lastrandomnbr)
				{
					randomnbr = Random.Range(0,layer2Lengh);
				}
				float randLayer2=Random.value;
				// A layer 2 piece is placed on about 60% of loops.
				if(randLayer2>=0.4f)
				{
					Lastrandomnbr = randomnbr;
					prefabName=layer2.poolingItems[randomnbr].prefab.name;
					layer2.InstantiateAPS(prefabName, new Vector3(playerTransform.position.x+1300 , -15, Random.Range(825,850)), Quaternion.Euler(0, Random.Range(-20,20), 0));
				}
			yield return new WaitForSeconds(3f);
				yield return new WaitForSeconds(2f);
				randomnbr = Random.Range(0,seaWeedLengh);
				prefabName=seaWeed.poolingItems[randomnbr].prefab.name;
 				seaWeed.InstantiateAPS(prefabName, new Vector3(playerTransform.position.x + 175 , -19, Random.Range(7, 22)), Quaternion.Euler(0, 0, 0));

			yield return new WaitForSeconds(4f);
				randomnbr = Random.Range(0,underseaStuffLengh);
				prefabName=underSeaStuff.poolingItems[randomnbr].prefab.name;
 				underSeaStuff.InstantiateAPS(prefabName, new Vector3(playerTransform.position.x+175 , 0, 0), Quaternion.Euler(0, 0, 0));			
			yield return new WaitForSeconds(2f);
				birdsLayer.InstantiateAPS("SimpleSeagull", new Vector3(playerTransform.position.x+175 , Random.Range(10,60), Random.Range(-5,30)), Quaternion.Euler(0, 0, 0));
			yield return new WaitForSeconds(5f);
				randomnbr=Random.Range(0,fishBoidsLengh);
				prefabName=fishBoids.poolingItems[randomnbr].prefab.name;
 				fishBoids.InstantiateAPS(prefabName, new Vector3(playerTransform.position.x+175 , 6.5f, 5.7f), Quaternion.Euler(0, 0, 0));

		}	
	}
	
	/// <summary>
	/// Waits frame by frame until the player's position is at least 100 past the mark, then sets
	/// the mark 30 past the current position. With the mark at 0, a section is released at 100 and
	/// the mark becomes 130, so the next section needs the player at 230.
	/// </summary>
	IEnumerator MeterCounter()
	{
		float counterTemp = 0;
		while(counterTemp<100)
		{
			counterTemp=PlayerScript.Instance.playerPos-meterCounter;
			yield return null;
		}
		meterCounter=PlayerScript.Instance.playerPos+30;
	}
}
