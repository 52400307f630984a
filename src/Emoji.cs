using UnityEngine;
using System.Collections;

/// <summary>
/// The bubble over the whale: each emoji shows for 2 s.
/// </summary>
public class Emoji : MonoBehaviour
{

	public GameObject[] emojis;

	public void EmojiDisplay (int n)
	{
		StartCoroutine (Display (emojis[n]));
	}

	IEnumerator Display (GameObject emoji)
	{
		emoji.SetActive (true);
		yield return new WaitForSeconds (2f);
		emoji.SetActive (false);
	}
}
