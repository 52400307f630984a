using UnityEngine;

public class GetRotation : MonoBehaviour {

	public Transform parent;

	float x, y, z;
	Transform selfTransform;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		// Only the parent's z roll is read; x and y stay at their defaults.
		float z = parent.transform.rotation.eulerAngles.z;

		Vector3 targetRotation = this.transform.rotation.eulerAngles;
		
		targetRotation = new Vector3 (x, y, z);
		this.transform.rotation = Quaternion.Euler (targetRotation);
	}
}
