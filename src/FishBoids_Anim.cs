/*
 * Sets the animator's "Go" bool when an object tagged "1" enters.
 */
using UnityEngine;

public class FishBoids_Anim : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("1"))
		{
			this.fishController.SetBool("Go", true);
		}
	}

	public Animator fishController;
}
