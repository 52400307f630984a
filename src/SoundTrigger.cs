/*
 * Plays the sound clip once whenever an object tagged "1" enters this trigger.
 */
using UnityEngine;

public class SoundTrigger : MonoBehaviour {
	public AudioClip sound;
	public AudioSource source;


	// Use this for initialization
	void Start () {
	
	}
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.CompareTag("1")) {
			source.PlayOneShot (sound);
		}		
	}

}
