/*
 * Toggles the mesh renderer every blinkRate seconds, and each show after a hide counts one blink.
 * With blinkingNbr 10, blinks are allowed while the count is 0 to 10, so 11 hide-and-show cycles
 * of 2 × 0.5 s run and the mesh ends visible.
 */
using UnityEngine;

public class blinkingMesh : MonoBehaviour
{
	Renderer rend;
	float blinkingTimer;
	int blinkCounter;
	public int blinkingNbr=10;
	public float blinkRate=0.5f;
	bool activate=true;
	// Use this for initialization
	void Start ()
	{
		rend = gameObject.GetComponent<MeshRenderer>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(activate)
		{	
			blinking();
		}
	}

	void blinking()
	{
		blinkingTimer += Time.deltaTime;
		if(blinkCounter <= blinkingNbr && blinkingTimer >= blinkRate) 
		{
			if(rend.enabled)
			{
				rend.enabled = false;
				Debug.Log("false");
				blinkingTimer = 0;
			}
			else
			{
				rend.enabled = true;
				Debug.Log("true");
				blinkingTimer = 0;
				blinkCounter++;
			}			
		}
	}
}
