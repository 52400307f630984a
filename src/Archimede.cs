/*
 * Floats a rigidbody around y = 0. Start gives it a push, using forceMin on x and forceMax on y,
 * plus a random spin. Each frame Update adds an upward force that grows as the body sinks. Falling
 * to y = -3 switches to water drag and fires a pooled splash, a random splash sound and the
 * bubbles once. Rising to y = 3 restores the drag cached in Start. The changeState flag and the
 * gap between -3 and 3 stop the splash from repeating while the body bobs.
 */
using UnityEngine;

public class Archimede : MonoBehaviour {
	float playerY;
	Transform gameObjectTransform;
	float clampedForce;
	Vector3 finalForce;
	public Rigidbody rb; 
	public float torqueMin;
	public float torqueMax;
	public float forceMin;
	public float forceMax;

	public PoolingSystem fX;
	bool changeState;
	GameObject fxPoolObj;
	PoolingSystem fxPool;
	public ParticleSystem playerBubble;
	public AudioClip[] splashSounds;
	public AudioSource ragDollSource;

	float drag;
	bool defautDrag;

	public float airDrag;
	public float verticalForce=1;
	public float jumpforce = 2f;
	public float waterDrag=20;

	int splashSoundLenght;
	// Use this for initialization
	void Start () 
	{
		splashSoundLenght=splashSounds.Length;
		fxPoolObj = GameObject.FindGameObjectWithTag("6");
		fxPool = fxPoolObj.GetComponent<PoolingSystem>();
		drag=rb.drag;
		rb.AddForce(forceMin,forceMax,0);
		rb.AddRelativeTorque(Random.Range(torqueMin,torqueMax),Random.Range(torqueMin,torqueMax),Random.Range(torqueMin,torqueMax));
		gameObjectTransform= GetComponent<Transform>();
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		playerY = gameObjectTransform.position.y;
		// With a positive verticalForce the clamp gives 0 at or above y = 0, so no force is added
		// there. With verticalForce 1 and y = -2, it gives -2, and the force is (-2)·(-2) = 4
		// upward. The clamp caps only this second factor, at -500.
		clampedForce=Mathf.Clamp(playerY*verticalForce,-500,0);
		finalForce = Vector3.up* playerY * clampedForce ;
		rb.AddForce(finalForce);
		if(gameObjectTransform.position.y<=-3&&!changeState)
		{
			rb.drag=waterDrag;
		fxPool.InstantiateAPS("Plouf_FX",new Vector3(transform.position.x,transform.position.y + 1,transform.position.z),Quaternion.Euler(-90,0,0));	
		if (ragDollSource != null && splashSounds != null)
				ragDollSource.PlayOneShot(splashSounds[Random.Range(0,splashSoundLenght)]);
		if (playerBubble != null)
			playerBubble.Play();
			changeState=true;
		}
		if(gameObjectTransform.position.y>=3&&changeState)
		{
			rb.drag=drag;
		if (playerBubble != null)
			playerBubble.Stop();
			changeState=false;
		}
	}

}
