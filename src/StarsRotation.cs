using UnityEngine;

public class StarsRotation : MonoBehaviour {
	private Transform gameObjectTransform;
	public float rotationSpeed = 1;

	// Use this for initialization
	void Start () {
		gameObjectTransform = GetComponent<Transform> ();
	}

	// Update is called once per frame
	void Update () {
		// Spins rotationSpeed degrees per second around its own up axis.
		gameObjectTransform.Rotate(Vector3.up * Time.deltaTime * rotationSpeed);

	}
}
