/*
 * Eases Time.timeScale down to sloMoSpeed when an object tagged "1" enters the zone, and back to 1
 * when it leaves. Nothing happens while the player's canon flag is set. Update steps the blend;
 * the trigger callbacks only reset lerpValue and pick a direction.
 */
using UnityEngine;

public class SloMoZone : MonoBehaviour {
	private float speed;
	public float sloMoSpeed=0.2f;
	/// <summary>
	/// Despite the name this is a rate, not a duration. With 4, lerpValue gains 4 times deltaTime
	/// per frame and covers 0 to 1 in about a quarter second of scaled time.
	/// </summary>
	public float blendTime=4.0f;
	private float lerpValue = 0.0f;
	private bool lerpIn, lerpOut;
	public bool tuto, camFocus;

	void Start () {			
	}

	void OnTriggerEnter(Collider other)
	{
		if (!PlayerScript.Instance.canon) {
			if (other.CompareTag ("1")) {
				lerpValue = 0.0f;
				lerpIn = true;
				if (camFocus) {
					PlayerScript.Instance.StartCoroutine ("LeapCam");
				}
				if (tuto)
					PlayerScript.Instance.tuto = true;
			}
		}
	}
	void OnTriggerExit(Collider other)
	{

		if (!PlayerScript.Instance.canon) {
			if (other.tag == "1") {
				// Easing out only starts if time is actually slowed. Clearing lerpIn here stops a
				// half-finished ease-in from fighting the ease-out.
				if (Time.timeScale < 1.0f) {
					lerpIn = false;
					lerpOut = true;
					lerpValue = 0.0f;
					if (tuto)
						PlayerScript.Instance.tuto = false;
				}
			}
		}

	}	


	// Update is called once per frame
	void Update () {

		if (lerpIn) 
		{
			if (lerpValue <= 1.0f) {
				// Time.deltaTime is scaled by timeScale, so the blend itself slows as time slows.
				// Mathf.Lerp clamps t, so an overshoot past 1 still lands exactly on sloMoSpeed.
				lerpValue += Time.deltaTime * blendTime;
				speed =Mathf.Lerp (1f, sloMoSpeed, lerpValue);
				Time.timeScale = speed;

			} 
			else {
				lerpIn = false;
				lerpValue = 0.0f;
			}
		}
		if (lerpOut) 
		{
			if (lerpValue <= 1.0f) {
				lerpValue += Time.deltaTime * blendTime;
				speed =Mathf.Lerp (sloMoSpeed, 1f, lerpValue);
				Time.timeScale = speed;

			}
			else {
				lerpOut = false;
				lerpValue = 0.0f;
			}
		}

	}
}
