/*
 * Polls the particle system every 0.8 seconds and calls DestroyAPS on the object once it has
 * finished.
 */
using UnityEngine;

public class Fx_Autodestruct : MonoBehaviour
{
	private void Start()
	{
		this.fx = base.GetComponent<ParticleSystem>();
		base.InvokeRepeating("Destruct", 0.1f, 0.8f);
	}

	public void Destruct()
	{
		if (!this.fx.IsAlive())
		{
			base.gameObject.DestroyAPS();
		}
	}

	private ParticleSystem fx;
}
