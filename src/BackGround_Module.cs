/*
 * Gives a pooled background piece an optional random uniform scale on Awake. From Start, it checks
 * every 2 s after a 1 s delay whether the player is destroyDistance units past it, and if so
 * returns it to its pool.
 */
using UnityEngine;

public class BackGround_Module : MonoBehaviour
{
	GameObject player;
	public bool rescale;
	float finalScale;
	GameObject gameManager;
	Transform gameObjectTransform;
	bool init;
	float playerPos;
	float distance;
	PlayerScript ps;
	public float scaleMin=1f;
	public float scaleMax=1.2f;
	public float destroyDistance=150f;

	void Start ()
	{
		if(!init)
		{
			gameObjectTransform=GetComponent<Transform>();
			InvokeRepeating("Despawn",1f,2f);
			init=true;
		}
	}

	void Awake ()
	{
		if(rescale)
		{
			finalScale=Random.Range(scaleMin,scaleMax);
			Rescale();
		}
	}

	void Despawn ()
	{
		playerPos=PlayerScript.Instance.playerPos;
		// Pieces still ahead of the player give a negative distance and are kept.
		distance=playerPos-gameObjectTransform.position.x;
		if(distance>=destroyDistance)
		{
			gameObject.DestroyAPS();
		}
	}

	void Rescale ()
	{
		Vector3 scale=gameObject.transform.localScale;
		scale.x=finalScale;
		scale.y=finalScale;
		scale.z=finalScale;
		gameObject.transform.localScale=scale;
	}
}
