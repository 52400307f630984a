/*
 * Chooses a look each time the boat is enabled. A roll of 0 shows visual1 and a roll of 3 shows
 * visual3, each with a one in ten chance. visual2 is always hidden.
 */
using System;
using UnityEngine;

public class FishBoat_Variations : MonoBehaviour
{
	private void OnEnable()
	{
		int roll = UnityEngine.Random.Range(0, 10);
		this.visual2.SetActive(false);
		if (roll == 0)
		{
			this.visual1.SetActive(true);
		}
		else
		{
			this.visual1.SetActive(false);
		}
		if (roll == 3)
		{
			this.visual3.SetActive(true);
			return;
		}
		this.visual3.SetActive(false);
	}

	public GameObject visual1;

	public GameObject visual2;

	public GameObject visual3;
}
