/*
 * When an object tagged "1" enters, a trigger flagged start plays the player's snow and turns on
 * ice floe spawning; one flagged stop turns both off.
 */
using UnityEngine;

public class FX_Trigger : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "1")
		{
			if (this.start)
			{
				PlayerScript.Instance.snow.Play();
				GameManager.Instance.obstMngr.iceFloeSpawn = true;
			}
			if (this.stop)
			{
				GameManager.Instance.obstMngr.iceFloeSpawn = false;
				PlayerScript.Instance.snow.Stop();
			}
		}
	}

	public bool start;

	public bool stop;
}
