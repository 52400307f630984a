/*
 * Plays the minion's "Hitted" animation and a slap sound when an object tagged "Squid" enters its
 * trigger.
 */
using UnityEngine;

public class Squidy_Minions : MonoBehaviour {

	public Animator minionController;
	private AudioSource source;
	public AudioClip slap;

	void Start () {
		// The source is fetched in Start, so a trigger before Start has run would have no source.
		source = GetComponent<AudioSource> ();
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.CompareTag ("Squid")) {
			minionController.SetBool ("Hitted", true);
			source.PlayOneShot (slap);
		}

	}

}
