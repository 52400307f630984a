/*
 * Scales the object's z axis between 0 and 1 as a sine of its world height.
 */
using UnityEngine;

public class sinTrail : MonoBehaviour {
	private Transform playerY;
	public float playerRange=5;
	public float offset=4;

	void Start () {
	
	}

	void Update () {
		// The height is divided by 5, clamped to plus or minus playerRange, then offset is
		// subtracted. For example y 25 gives 5, minus 4 gives 1, so z is sin(1), about 0.84.
		gameObject.transform.localScale = new Vector3 (0.5f, 0.5f, Mathf.Clamp (Mathf.Sin (Mathf.Clamp (gameObject.transform.position.y/5, -playerRange, playerRange)-offset),0,1));
	}
}
