/*
 * Base for the bosses. Each virtual coroutine yields one frame and ends, so a subclass overrides
 * only the phases it uses and AI sequences them.
 */
using UnityEngine;
using System.Collections;

public class Boss : MonoBehaviour{
	
	public virtual IEnumerator AI()
	{
		yield return null;
	}
	public virtual IEnumerator BossStop()
	{
		yield return null;
	}

	public virtual IEnumerator BossFight()
	{
		yield return null;
	}

	public virtual IEnumerator BossStart()
	{
		yield return null;
	}	

	public virtual IEnumerator PlayerDead()
	{
		yield return null;
	}
}
